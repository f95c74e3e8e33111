/*
 * Level-up popup shown after a win. Show resets its parts and shows the new level and a restore
 * message. It then reveals the stamina-cap and friend-cap rows only where the level tables differ
 * between the old and new level, pausing 0.5 s after each. If the new level has an unlock guide it
 * shows that, and last it enables the cancel button, which destroys the popup.
 */
using Common.Audio;
using Common.Settings;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVWinUpGradeMsg : MonoBehaviour
    {
        [Comment("新的等級", CommentType.Info)]
        public Text NewLv;

        [Comment("體力上限提升", CommentType.Info)]
        public GameObject AddMaxStamina;

        [Comment("好友上限提升", CommentType.Info)]
        public GameObject AddMaxFriend;

        [Comment("回復體力訊息文字", CommentType.Info)]
        public Text RestoreEnergyTxt;

        [Comment("取消鈕", CommentType.Info)]
        public GameObject UICancelBtn;
     
        #region 訊息
        public IEnumerator Show(int oldLv, int newLv)
        {
            PBAudio.Play(AudioID.LevelUp);

            // The cancel button stays hidden until the whole sequence has run, so the popup cannot
            // be closed partway.
            UICancelBtn.SetActive(false);
            AddMaxStamina.SetActive(false);
            AddMaxFriend.SetActive(false);
            RestoreEnergyTxt.text = string.Empty;

            NewLv.text = newLv.ToString();

            gameObject.SetActive(true);
            //全回復
            RestoreEnergyTxt.text = PBSettingsV3.String[5004].Msg;

            yield return new WaitForSeconds(0.5f);
            //體力 上限提升
            if (IsShowAddMaxStamina(oldLv, newLv))
            {
                AddMaxStamina.SetActive(true);
                yield return new WaitForSeconds(0.5f);
            }

            //好友 上限提升
            if (IsShowAddMaxFriend(oldLv, newLv))
            {
                AddMaxFriend.SetActive(true);
                yield return new WaitForSeconds(0.5f);
            }

            //解鎖訊息
            int unlockId = PBSettingsV3.Level.LevelUnlock.TryGetUnLockId(newLv);
            // A non-positive id from TryGetUnLockId means this level unlocks nothing.
            if (unlockId > 0)
            {
                yield return GuideOperatePanel.CreateLevelUnlock(gameObject, unlockId).Single().Start();
            }

            UICancelBtn.SetActive(true);
        }

        /// <summary>
        /// 體力上限提升訊息
        /// </summary>
        private bool IsShowAddMaxStamina(int oldLv, int newLv)
        {
            // Writes the old and new caps into the row's two texts even when they are equal, but
            // the row is shown only if they differ: 50 to 52 shows it, 50 to 50 does not.
            int oldMaxStamina = PBSettingsV3.Level.GetUserStamina(oldLv);
            int newMaxStamina = PBSettingsV3.Level.GetUserStamina(newLv);

            AddMaxStamina.transform.ExBindComponent<Text>("Text_Cost1").text = oldMaxStamina.ToString();
            AddMaxStamina.transform.ExBindComponent<Text>("Text_Cost2").text = newMaxStamina.ToString();

            return oldMaxStamina == newMaxStamina ? false : true;

        }

        /// <summary>
        /// 好友上限提升訊息
        /// </summary>
        private bool IsShowAddMaxFriend(int oldLv, int newLv)
        {
            // Same rule as the stamina row, using the friend-cap table.
            int oldMaxFriend = PBSettingsV3.Level.GetUserMaxFriend(oldLv);
            int newMaxFriend = PBSettingsV3.Level.GetUserMaxFriend(newLv);

            AddMaxFriend.transform.ExBindComponent<Text>("Text_Cost1").text = oldMaxFriend.ToString();
            AddMaxFriend.transform.ExBindComponent<Text>("Text_Cost2").text = newMaxFriend.ToString();
            return oldMaxFriend == newMaxFriend ? false : true;
        }
        #endregion

        public void OnCencel()
        {
            Destroy(gameObject);
        }
    }
}
