/*
 * An alliance-joining achievement whose text is the pattern unchanged, with no parameters filled
 * in; Go sends the player to the alliance screen.
 */
using UnityEngine;
using Assets.Common;
using Assets.Common.Scripts.Datas;

public class Achieve35 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.AddAlliance; } }

    public override int PatternId { get { return 52; } }

    public override bool Hyperlink { get { return true; } }

    public override string DefaultStr
    {
        get
        {
            return Pattern;
        }
    }
    public override void ClickGo()
    {
        GoToAlliance();
    }
}
