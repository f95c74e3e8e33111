/*
 * PVP citadel defeat panel. Show builds a result view under Content from the show parameters, and
 * OnClick leaves the battle as a loss.
 */
using UnityEngine;
using Battle.Data;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVPVPCitadelLosePanel : BVBaseInfoMsg
    {
        [HeavyDutyInspector.Comment("內容", HeavyDutyInspector.CommentType.Info)]
        public GameObject Content;

        public override void Show(object[] param = null)
        {
            BVPVPResultMsg.Create(Content).SetCitadelInfo(param);
        }

        public void OnClick()
        {
            BController.OnLeave(BattleResultType.Lose);
            
        }
    }
}
