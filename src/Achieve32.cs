/*
 * Shows a plunder-point achievement as the target ParamLists[0] against progress, and calls
 * GoToRob on Go.
 */
using UnityEngine;
using Assets.Common;
using Assets.Common.Scripts.Datas;


public class Achieve32 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.PlunderPoint; } }

    public override int PatternId { get { return 39; } }

    public override bool Hyperlink { get { return true; } }

    public override int DefaultNum { get { return (int)ParamLists[0]; } }

    public override string DefaultStr
    {
        get
        {
            // A solved achievement displays its target rather than the server count.
            int now = (Solve ? (int)ParamLists[0] : ServerData);

            return Pattern.ExCombineString(
                (int)ParamLists[0],
                now);
        }
    }

    public override void ClickGo()
    {
        GoToRob();
    }
}
