/*
 * Describes a map-rate achievement over the maps in ParamLists[0]; the link appears only for a
 * single-map target, and Go opens the first listed map.
 */
using Assets.Common.Scripts.Datas;
using UnityEngine;

public class Achieve4 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.MapRate; } }

    public override int PatternId { get { return 4; } }

    public override bool Hyperlink
    {
        get
        {
            return IsSingleMapTarget(ParamLists[0]);
        }
    }

    public override string DefaultStr
    {
        get
        {
            int firstmap = (int)ParamLists[0];
            string map = GetMultipleMapName(ParamLists[0]);
            // Progress is the server value here even when solved, and it is passed as a string.
            return Pattern.ExCombineString(
                map,
                (int)ParamLists[1],
                ServerData.ToString());
        }
    }

    public override void ClickGo()
    {
        GoToMap((int)ParamLists[0][0]);
    }
}
