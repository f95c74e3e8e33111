/*
 * An achievement for solving other achievements; its text is the pattern as is, and it overrides
 * no Go action.
 */
using UnityEngine;

using Assets.Common;
using Assets.Common.Scripts.Datas;

public class Achieve37 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.SolveAchieve; } }

    public override int PatternId { get { return 55; } }

    public override string DefaultStr
    {
        get
        {
            return Pattern;
        }
    }
}
