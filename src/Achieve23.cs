/*
 * Describes a grant-point achievement. Its text is an achievement string chosen by ParamLists[0],
 * filled with the target ParamLists[1] and the current progress, and the Go action opens the grant
 * screen.
 */
using Assets.Common.Scripts.Datas;
using UnityEngine;

public class Achieve23 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.GrantPoint; } }

    public override int PatternId { get { return 25; } }

    public override bool Hyperlink { get { return true; } }
    public override int DefaultNum { get { return (int)ParamLists[1]; } }

    public override string DefaultStr
    {
        get
        {
            // Once solved, the target replaces the server count, so progress reads as full.
            int now = (Solve ? (int)ParamLists[1] : ServerData);

            int id = (int)ParamLists[0];

            string grantdesc = Common.Settings.PBSettingsV3.Achievement.StringAchievement[29 + id].Msg;

            return Pattern.ExCombineString(grantdesc,
                ParamLists[1],
                now);
        }
    }

    public override void ClickGo()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.GrantController, SID.MapController));
    }
}
