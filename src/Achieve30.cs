/*
 * Shows an office-purchase achievement with ParamLists[0] and the target ParamLists[1] against
 * progress, and opens the office on Go.
 */
using Assets.Common.Scripts.Datas;
using UnityEngine;

public class Achieve30 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.OfficePurchase; } }

    public override int PatternId { get { return 37; } }

    public override bool Hyperlink { get { return true; } }

    public override int DefaultNum { get { return (int)ParamLists[1]; } }

    public override string DefaultStr
    {
        get
        {
            // When solved, the target is shown as progress instead of the server count.
            int now = (Solve ? (int)ParamLists[1] : ServerData);
            return Pattern.ExCombineString(
                (int)ParamLists[0],
                (int)ParamLists[1],
                now);
        }
    }

    public override void ClickGo()
    {
        GoToOffice();
    }

}
