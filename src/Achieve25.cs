/*
 * Builds the text for a jigsaw-unlock-count achievement from the map names in ParamLists[0], a
 * type label, the target ParamLists[2] and the current progress.
 */
using UnityEngine;
using Assets.Common;
using Assets.Common.Scripts.Datas;

public class Achieve25 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.UnlockJigsawCount; } }

    public override int PatternId { get { return 27; } }

    public override int DefaultNum { get { return (int)ParamLists[2]; } }

    public override string DefaultStr
    {
        get
        {
            int now = (Solve ? (int)ParamLists[2] : ServerData);

            string map = GetMultipleMapName(ParamLists[0]);

            // The type label is a general string offset by ParamLists[1]; for example,
            // ParamLists[1] = 2 reads entry 1653.
            string type = Common.Settings.PBSettingsV3.String[1651 + (int)ParamLists[1]].Msg;

            return Pattern.ExCombineString(
                map,
                (int)ParamLists[2],
                type,
                now);
        }
    }
}
