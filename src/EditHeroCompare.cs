/*
 * Forwards a current and a next stat source to the HP, ATK, DEF and POWER bars so each can show
 * its difference. HPCompare is optional and checked for null in each method that uses it.
 * SetArmyCompare fills only ATK and DEF and also passes the hero. Clear checks each of the four
 * bars before emptying it.
 */
using Common.Players;
using HeavyDutyInspector;
using UnityEngine;

public class EditHeroCompare : MonoBehaviour
{

    [Comment("HP", CommentType.Info)]
    public EditHeroCompareBar HPCompare;

    [Comment("ATK", CommentType.Info)]
    public EditHeroCompareBar ATKCompare;

    [Comment("DEF", CommentType.Info)]
    public EditHeroCompareBar DEFCompare;

    [Comment("POWER", CommentType.Info)]
    public EditHeroCompareBar POWERCompare;

    public void SetHeroCompare(PlayerBase currentPlayer, PlayerBase nextPlayer)
    {
        // The HP bar may be absent, so it is checked, while the other three bars are used
        // directly.
        if (HPCompare)
            HPCompare.SetHP(currentPlayer, nextPlayer);
        ATKCompare.SetATK(currentPlayer, nextPlayer, null);
        DEFCompare.SetDEF(currentPlayer, nextPlayer, null);
        POWERCompare.SetPOWER(currentPlayer, nextPlayer);
    }

    public void SetDefenseHeroCompare(ExtraAttributeStruct currentPlayer, ExtraAttributeStruct nextPlayer)
    {
        if (HPCompare)
        {
            HPCompare.SetDefanseHP(currentPlayer, nextPlayer);
        }
        ATKCompare.SetDefanseATK(currentPlayer, nextPlayer);
        DEFCompare.SetDefanseDEF(currentPlayer, nextPlayer);
        // Power is compared from the players inside the defense structs.
        POWERCompare.SetPOWER(currentPlayer.Player, nextPlayer.Player);
    }

    public void SetArmyCompare(PlayerArmyBase currentPlayer, PlayerArmyBase nextPlayer, PlayerDB hero)
    {
        ATKCompare.SetATK(currentPlayer, nextPlayer, hero);
        DEFCompare.SetDEF(currentPlayer, nextPlayer, hero);
    }

    public void Clear()
    {
        if (HPCompare)
            HPCompare.Clear(string.Empty);
        if (POWERCompare)
            POWERCompare.Clear(string.Empty);
        if (ATKCompare)
            ATKCompare.Clear(string.Empty);
        if (DEFCompare)
            DEFCompare.Clear(string.Empty);
    }
}
