/*
 * Shows a hero-type-count achievement with a type label, the target ParamLists[1] and progress,
 * and opens card drawing on Go.
 */
using UnityEngine;

using Common.Settings;
using Assets.Common.Scripts.Datas;

public class Achieve8 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.GetHeroTypeCount; } }

    public override int PatternId { get { return 8; } }

    public override bool Hyperlink { get { return true; } }

    public override int DefaultNum { get { return (int)ParamLists[1]; } }

    public override string DefaultStr
    {
        get
        {
            int now = (Solve ? (int)ParamLists[1] : ServerData);

            // The label is a general string offset by ParamLists[0]; for example, ParamLists[0] =
            // 1 reads entry 3008.
            string texttype = PBSettingsV3.String[3007 + (int)ParamLists[0]].Msg;

            return Pattern.ExCombineString(
                texttype,
                (int)ParamLists[1],
                now);
        }
    }

    public override void ClickGo()
    {
        GotoDrawCard();
    }
}
