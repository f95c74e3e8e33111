/*
 * Plays the stage-start banner once. It shows itself, plays a start sound, adds one bar per event
 * text and waits a settings-defined time. It then plays the "End" animation and destroys its own
 * GameObject.
 */
using Common.Audio;
using Common.Settings;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVMissionStartMsg : BVBaseMsg
    {
        [HeavyDutyInspector.Comment("關卡梗內容", HeavyDutyInspector.CommentType.Info)]
        public GameObject MapEventContent;
        [HeavyDutyInspector.Comment("動畫", HeavyDutyInspector.CommentType.Info)]
        public Animator MsgAnimator;
        [HeavyDutyInspector.Comment("關卡梗資源", HeavyDutyInspector.CommentType.Info)]
        public GameObject SourceEventBar;

        public override IEnumerator Show(object[] param = null)
        {
            this.gameObject.SetActive(true);

            // Tower battles get a different start sound from other battle types.
            PBAudio.Play(BData.Type == BattleType.Tower ? AudioID.ExBattle : AudioID.MapStart);
            // The wait is Fixed[807] seconds when there are event bars and Fixed[806] seconds
            // otherwise; neither is scaled by PlayTimeRate.
            if (BData.Info.EventTxts != null && BData.Info.EventTxts.Count > 0)
            {
                foreach (string each in BData.Info.EventTxts)
                {
                    GameObject eventBar = MapEventContent.ExAddChild(SourceEventBar);
                    eventBar.GetComponentInChildren<Text>().text = each;
                    eventBar.SetActive(true);
                }
                yield return new WaitForSeconds(PBSettingsV3.Fixed[807].Value);
            }
            else
            {
                yield return new WaitForSeconds(PBSettingsV3.Fixed[806].Value);
            }

            MsgAnimator.Play("End");
            // Gives the End animation half a second before the object is destroyed.
            yield return new WaitForSeconds(0.5f);
            Destroy(this.gameObject);
        }
    }
}
