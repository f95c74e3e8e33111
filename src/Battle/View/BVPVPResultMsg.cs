using UnityEngine;
using Battle.Data;
using UnityEngine.UI;

namespace Battle.View
{
    /// <summary>
    /// Result content shared by the cross and citadel defeat panels.
    /// </summary>
    public class BVPVPResultMsg : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("Tip", HeavyDutyInspector.CommentType.Info)]
        public Text UITip;
        [HeavyDutyInspector.Comment("Windwo遊戲結束", HeavyDutyInspector.CommentType.Info)]
        public GameObject UIWindowGamaOver;
        [HeavyDutyInspector.Comment("積分", HeavyDutyInspector.CommentType.Info)]
        public Text UIScore;
        [HeavyDutyInspector.Comment("階級", HeavyDutyInspector.CommentType.Info)]
        public Text UIRank;
        [HeavyDutyInspector.Comment("搶奪堡壘", HeavyDutyInspector.CommentType.Info)]
        public GameObject UICitadel;
        [HeavyDutyInspector.Comment("堡壘成功爭奪次數", HeavyDutyInspector.CommentType.Info)]
        public Text UICitadelCount;
        [HeavyDutyInspector.Comment("提高爭奪得獎勵次數", HeavyDutyInspector.CommentType.Info)]
        public Text UIBonusCount;

        /// <summary>
        /// Creates a new panel on each call and draws it above its earlier siblings.
        /// </summary>
        public static BVPVPResultMsg Create(GameObject parents)
        {
            var obj = StaticMethod.Create("Battle/Msg/InfoV2/BVPVPResultPanel");

            obj.transform.SetParent(parents.transform);
            // SetParent keeps the world transform by default, so scale and position are reset to
            // fit the parent.
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.SetAsLastSibling();
            return obj.GetComponent<BVPVPResultMsg>();
        }

        public void SetCrossInfo(params object[] param)
        {
            // param[0] must be a boxed int. Any other type throws on unboxing.
            var scoe = (int)param[0];
            var levelName = Common.Utility.PBUtility.GetLevelName(
                (Rank_ENUM)BData.Record.Data.PlayerData.crossModeData.level);
            // Cross mode checks for Win, so any other result gets the second title.
            var title = BData.Record.Result == BattleResultType.Win ? Common.Settings.PBSettingsV3.String[5951] : Common.Settings.PBSettingsV3.String[5950];


            UpdateInfo(scoe, levelName, title);
            UIRank.gameObject.SetActive(true);
            UIWindowGamaOver.SetActive(true);
            UICitadel.SetActive(false);
        }


        public void SetCitadelInfo(params object[] param)
        {
            var scoe = (int)param[0];
            var citadelCount = (int)param[1];
            var bonusCount = (int)param[2];
            var levelName = Common.Utility.PBUtility.GetLevelName(
                (Rank_ENUM)BData.Record.Data.PlayerData.citadelData.level);
            // Citadel mode checks for Lose instead, so any result other than Lose gets the second
            // title.
            var title = BData.Record.Result == BattleResultType.Lose ? Common.Settings.PBSettingsV3.String[5953] : Common.Settings.PBSettingsV3.String[5954];

            UpdateInfo(scoe, levelName, title);
            UIWindowGamaOver.SetActive(false);
            // The bonus shows only once citadelCount reaches the ArenaValue[1] threshold. For
            // example, with a threshold of 3, a count of 2 shows 0.
            bonusCount = citadelCount >= Common.Settings.PBSettingsV3.ArenaValue[1].Value ? bonusCount : 0;
            UIBonusCount.text = bonusCount.ToString();
            UIRank.gameObject.SetActive(false);
            UICitadel.SetActive(true);
            UICitadelCount.text = citadelCount.ToString();
        }

        private void UpdateInfo(int scoe, string levelName, string title)
        {
            UIScore.text = scoe.ToString();
            UIRank.text = levelName;
            UITip.text = title;
        }

    }
}
