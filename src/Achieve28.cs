/*
 * Shows a top-total-ability achievement as the target ParamLists[0] against current progress;
 * after solving, the target itself is shown as progress, so the text reads complete.
 */
using UnityEngine;

using Assets.Common;
using Assets.Common.Scripts.Datas;

public class Achieve28 : AchieveBase
{

    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.TopTotalAbility; } }

    public override int PatternId { get { return 35; } }

    public override int DefaultNum { get { return (int)ParamLists[0]; } }

    public override string DefaultStr
    {

        get
        {
            int now = (Solve ? (int)ParamLists[0] : ServerData);

            return Pattern.ExCombineString(
                (int)ParamLists[0],
                now);
        }
    }
}
