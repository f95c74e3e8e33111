/*
 * Shows a hero card achievement naming the hero built from id ParamLists[0], with the target count
 * ParamLists[1] and progress, which equals the target once solved.
 */
using UnityEngine;
using Common.Players;

public class Achieve36 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.GetHeroMultipleCard; } }

    public override int PatternId { get { return 54; } }

    public override string DefaultStr
    {
        get
        {
            int now = (Solve ? (int)ParamLists[1] : ServerData);

            PlayerBase player = new PlayerBase((int)ParamLists[0]);

            return Pattern.ExCombineString(player.Name,
                (int)ParamLists[1],
                now);
        }
    }
}
