/*
 * Cross win sub-panel: Initial sets a tip from string setting 5951, then creates the shared PvP
 * result card under Content and fills it in cross mode with the given params.
 */
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVWinCrossMsg : BVBaseWinSubMsg
    {
        [Comment("內容", CommentType.Info)]
        public GameObject Content;

        [Comment("說明", CommentType.Info)]
        public Text UITip;

        public override void Initial(object[] param)
        {
            UITip.text = PBSettingsV3.String[5951].Msg;
            BVPVPResultMsg cp = BVPVPResultMsg.Create(Content);
            cp.SetCrossInfo(param);
        }

    }
}
