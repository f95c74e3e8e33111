/*
 * Shows a user-level achievement as the target level ParamLists[0] against current progress, which
 * becomes the target itself once the achievement is solved.
 */
using UnityEngine;
using Assets.Common;
using Assets.Common.Scripts.Datas;

public class Achieve34 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.UserLevel; } }

    public override int PatternId { get { return 51; } }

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
