/*
 * Defeat panel for PVE battles. Show writes the remaining continues, the counts for three treasure
 * types, a defeat tip and the price to continue. OnContinue resumes the battle and hides the
 * defeat message in parallel. OnGiveUp asks for confirmation before running the give-up flow.
 */
using UnityEngine;
using UnityEngine.UI;
using Battle.Data;
using Common.Data;
using Object = UnityEngine.Object;

namespace Battle.View
{
    public class BVPVELosePanel : BVBaseInfoMsg
    {
        [HeavyDutyInspector.Comment("接關次數", HeavyDutyInspector.CommentType.Info)]
        public Text UIContinueCount;
        [HeavyDutyInspector.Comment("寶箱內容", HeavyDutyInspector.CommentType.Info)]
        public Text[] UITreasures;
        [HeavyDutyInspector.Comment("接關鈕", HeavyDutyInspector.CommentType.Info)]
        public SpendResourceButton UIContinueButton;
        [HeavyDutyInspector.Comment("戰敗提示", HeavyDutyInspector.CommentType.Info)]
        public Text UILoseTip;


        public override void Show(object[] param = null)
        {

            // Remaining continues are the maximum minus those used; for example, 3 allowed and 1
            // used shows 2.
            UIContinueCount.text = string.Format("還有 {0}次 接關機會",
                BData.Record.MaxContinueCount - BData.Record.NowContinueCount);
            // UITreasures must hold at least three texts, one for each treasure type.
            UITreasures[0].text = "x" + BData.Record.GetTreasuresNum(TreasureType.Type1);
            UITreasures[1].text = "x" + BData.Record.GetTreasuresNum(TreasureType.Type2);
            UITreasures[2].text = "x" + BData.Record.GetTreasuresNum(TreasureType.Type3);
            UILoseTip.text = Common.Settings.PBSettingsV3.String.GetLoseTip();

            UIContinueButton.SetCost(Common.Settings.PBSettingsV3.BattleValue[32].Value, "{0}");
            // The button is disabled once every continue has been used.
            UIContinueButton.interactable = BData.Record.NowContinueCount < BData.Record.MaxContinueCount;
        }

        public void OnContinue()
        {
            CoroutineV2.Parallel(BController.ContinueResult(),
                BController.BattleMsgManager.HideMsg(BattleMsgType.LoseMsg)).Start();
             
        }

        public void OnGiveUp()
        {
            // Only the yes callback gives up; the no answer has no callback.
            CommonMessage.createYesNoUI(Common.Settings.PBSettingsV3.String[5002].Msg,
                (x) =>
                {
                    CoroutineV2.Single(BController.RunGiveUp()).Start();
                }, null, Common.Settings.PBSettingsV3.String[5001].Msg, string.Empty, string.Empty); ;

        }


    }

}
