/*
 * PVP cross-server defeat panel. Show sets a tip text and builds a result view under Content from
 * the show parameters. OnClick leaves the battle as a loss.
 */
using UnityEngine;
using Battle.Data;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVPVPCrossLosePanel : BVBaseInfoMsg
    {
        [HeavyDutyInspector.Comment("內容", HeavyDutyInspector.CommentType.Info)]
        public GameObject Content;
        [HeavyDutyInspector.Comment("說明", HeavyDutyInspector.CommentType.Info)]
        public Text UITip;

        public override void Show(object[] param = null)
        {
            UITip.text = Common.Settings.PBSettingsV3.String[5952].Msg;
            BVPVPResultMsg.Create(Content).SetCrossInfo(param);
        }

        public void OnClick()
        {
            BController.OnLeave(BattleResultType.Lose);

        }
    }
}
