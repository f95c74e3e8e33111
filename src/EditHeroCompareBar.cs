/*
 * Shows one stat as a before and after pair. Each public setter reads two values, and SetIcon
 * compares them, turns on the matching icon and returns the result. That result picks the colour
 * template that wraps the second value in AfterTxt. Unit setters read army stats, optionally
 * adjusted by a hero, the Defanse setters read citadel values from ExtraAttributeStruct, and
 * SetValue takes plain ints. Clear empties both texts and hides every icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Players;
using static Common.Data.PBDatas;
using HeavyDutyInspector;

public class EditHeroCompareBar : MonoBehaviour 
{
    [Comment("Curren Txt ", CommentType.Info)]
    public Text CurrentTxt;
    [Comment("After Txt", CommentType.Info)]
    public Text AfterTxt;

    /// <summary>
    /// SetIcon indexes this array by CompareType, so it must hold at least three objects, in the
    /// order of that enum.
    /// </summary>
    [Comment("Up - fair - down", CommentType.Info)]
    public GameObject[] StatusIcons;

    /// <summary>
    /// The numeric values double as indexes into StatusIcons: 0 for a rise, 1 for no change, 2 for
    /// a drop.
    /// </summary>
    private enum CompareType
    {
        UP = 0,
        Equals,
        DOWN
    }

    /// <summary>
    /// Hides every icon first so that only one stays visible. The three tests cover every ordering,
    /// so the starting Equals is always replaced by the matching case. For example, current 5 and
    /// after 8 give UP and turn on StatusIcons[0].
    /// </summary>
    CompareType SetIcon(int current, int after)
    {
        CompareType dt = CompareType.Equals;
        StatusIcons.ForEach(c => c.SetActive(false));
        if (current < after) dt = CompareType.UP;
        if (current == after) dt = CompareType.Equals;
        if (current > after) dt = CompareType.DOWN;
        StatusIcons[(int)dt].SetActive(true);
        return dt;
    }

    /// <summary>
    /// Returns a rich-text template with a {1} slot that is handed to ExCombineString with the
    /// value. Any type other than UP and Equals, in practice DOWN, falls to the default colour.
    /// </summary>
    string StrColour(CompareType type)
    {
        switch (type)
        {
            case CompareType.UP:
                return "<color='#e62331'>{1}</color>";
            case CompareType.Equals:
                return "<color='#e5c59b'>{1}</color>";
            default:
                return "<color='#6dad4b'>{1}</color>";
        }
    }

    #region Unit Compare
    /// <summary>
    /// HP is the one unit stat whose rise uses its own template rather than the UP colour from
    /// StrColour.
    /// </summary>
    public void SetHP(PlayerArmyBase currentPlayer, PlayerArmyBase nextPlayer)
    {
        CompareType ct = SetIcon(currentPlayer.Hp, nextPlayer.Hp);
        CurrentTxt.text = currentPlayer.Hp.ToString();
        if (ct == CompareType.UP)
            AfterTxt.text = "<color='#ff9292'>{1}</color>".ExCombineString(nextPlayer.Hp.ToString());
        else
            AfterTxt.text = StrColour(ct).ExCombineString(nextPlayer.Hp.ToString());
    }

    /// <summary>
    /// With no hero, the plain army attack is compared. With a hero, both arguments must be
    /// PlayerNewArmy instances, because the as cast gives null for any other type and the AtkByHero
    /// call would then throw.
    /// </summary>
    public void SetATK(PlayerArmyBase currentPlayer, PlayerArmyBase nextPlayer, PlayerDB hero = null)
    {
        if (hero == null)
        {
            CompareType ct = SetIcon(currentPlayer.Atk, nextPlayer.Atk);
            CurrentTxt.text = currentPlayer.Atk.ToString();
            AfterTxt.text = StrColour(ct).ExCombineString(nextPlayer.Atk.ToString()); 
        }
        else
        {

            int a1 = (currentPlayer as PlayerNewArmy).AtkByHero(hero);
            int a2 = (nextPlayer as PlayerNewArmy).AtkByHero(hero);
            CompareType ct = SetIcon(a1, a2);
            CurrentTxt.text = a1.ToString();
            AfterTxt.text = StrColour(ct).ExCombineString(a2.ToString());
 
        }
    }

    /// <summary>
    /// Follows the same pattern as SetATK, using DefByHero when a hero is given, with the same
    /// PlayerNewArmy requirement.
    /// </summary>
    public void SetDEF(PlayerArmyBase currentPlayer, PlayerArmyBase nextPlayer, PlayerDB hero = null)
    {
        if (hero == null)
        {
            CompareType ct = SetIcon(currentPlayer.Def, nextPlayer.Def);
            CurrentTxt.text = currentPlayer.Def.ToString();
            AfterTxt.text = StrColour(ct).ExCombineString(nextPlayer.Def.ToString());
        }
        else
        {
            int a1 = (currentPlayer as PlayerNewArmy).DefByHero(hero);
            int a2 = (nextPlayer as PlayerNewArmy).DefByHero(hero);
            CompareType ct = SetIcon(a1, a2);
            CurrentTxt.text = a1.ToString();
            AfterTxt.text = StrColour(ct).ExCombineString(a2.ToString());
 
        }
    }

    /// <summary>
    /// Compares TotalAbility and, unlike the other unit setters, accepts any PlayerBase.
    /// </summary>
    public void SetPOWER(PlayerBase currentPlayer, PlayerBase nextPlayer)
    {
        CompareType ct = SetIcon(currentPlayer.TotalAbility, nextPlayer.TotalAbility);
        CurrentTxt.text = currentPlayer.TotalAbility.ToString();
        AfterTxt.text = StrColour(ct).ExCombineString(nextPlayer.TotalAbility.ToString());
    }
    #endregion
    public void SetValue(int current, int next)
    {
        CompareType ct = SetIcon(current, next);
        CurrentTxt.text = current.ToString();
        AfterTxt.text = StrColour(ct).ExCombineString(next.ToString());
    }
    /// <summary>
    /// Both texts get the given string, empty by default, so a caller can show a placeholder while
    /// no arrow is shown.
    /// </summary>
    public void Clear(string str = "")
    {
        CurrentTxt.text = str;
        AfterTxt.text = str;
        StatusIcons.ForEach(c => c.SetActive(false));
    }
    /// <summary>
    /// Citadel version of SetHP, with the same separate template when the value rises.
    /// </summary>
    public void SetDefanseHP(ExtraAttributeStruct currentPlayer, ExtraAttributeStruct nextPlayer)
    {
        CompareType ct = SetIcon(currentPlayer.HpCitadel, nextPlayer.HpCitadel);
        CurrentTxt.text = currentPlayer.HpCitadel.ToString();
        if (ct == CompareType.UP)
            AfterTxt.text = "<color='#ff9292'>{1}</color>".ExCombineString(nextPlayer.HpCitadel.ToString());
        else
            AfterTxt.text = StrColour(ct).ExCombineString(nextPlayer.HpCitadel.ToString());
    }
    /// <summary>
    /// Citadel attack uses the plain StrColour template for all three outcomes.
    /// </summary>
    public void SetDefanseATK(ExtraAttributeStruct currentPlayer, ExtraAttributeStruct nextPlayer)
    {
        CompareType ct = SetIcon(currentPlayer.AtkCitadel, nextPlayer.AtkCitadel);
        CurrentTxt.text = currentPlayer.AtkCitadel.ToString();
        AfterTxt.text = StrColour(ct).ExCombineString(nextPlayer.AtkCitadel.ToString()); 
    }

    /// <summary>
    /// Citadel defence, handled in the same way as citadel attack.
    /// </summary>
    public void SetDefanseDEF(ExtraAttributeStruct currentPlayer, ExtraAttributeStruct nextPlayer)
    {
        CompareType ct = SetIcon(currentPlayer.DefCitadel, nextPlayer.DefCitadel);
        CurrentTxt.text = currentPlayer.DefCitadel.ToString();
        AfterTxt.text = StrColour(ct).ExCombineString(nextPlayer.DefCitadel.ToString());
    }
 
}
