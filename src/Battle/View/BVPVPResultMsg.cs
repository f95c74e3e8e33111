/*
 * Part of the PVP result view, holding the tip, rank, game-over window and citadel count fields.
 * UpdateInfo writes the score, rank and tip texts in one call.
 */
using UnityEngine;
using Battle.Data;
using UnityEngine.UI;

namespace Battle.View
{
    public partial class BVPVPResultMsg : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("Tip", HeavyDutyInspector.CommentType.Info)]
        public Text UITip;
        [HeavyDutyInspector.Comment("Windwo遊戲結束", HeavyDutyInspector.CommentType.Info)]
        public GameObject UIWindowGamaOver;
        [HeavyDutyInspector.Comment("階級", HeavyDutyInspector.CommentType.Info)]
        public Text UIRank;
        [HeavyDutyInspector.Comment("搶奪堡壘", HeavyDutyInspector.CommentType.Info)]
        public GameObject UICitadel;
        [HeavyDutyInspector.Comment("堡壘成功爭奪次數", HeavyDutyInspector.CommentType.Info)]
        public Text UICitadelCount;
        [HeavyDutyInspector.Comment("提高爭奪得獎勵次數", HeavyDutyInspector.CommentType.Info)]
        public Text UIBonusCount;

        /// <summary>
        /// Only the score, rank and tip texts change here; the game-over window and the citadel
        /// fields are left as they are.
        /// </summary>
        private void UpdateInfo(int scoe, string levelName, string title)
        {
            UIScore.text = scoe.ToString();
            UIRank.text = levelName;
            UITip.text = title;
        }

    }
}
