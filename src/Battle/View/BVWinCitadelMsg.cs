/*
 * Citadel win sub-panel: Initial creates the shared PvP result card under Content and fills it in
 * citadel mode from the same param array.
 */
using UnityEngine;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVWinCitadelMsg: BVBaseWinSubMsg
    {
        [Comment("內容", CommentType.Info)]
        public GameObject Content;
            
        public override void Initial(object[] param)
        {
            BVPVPResultMsg cp = BVPVPResultMsg.Create(Content);
            cp.SetCitadelInfo(param);
        }
    }
}
