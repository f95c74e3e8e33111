/*
 * Fills an army detail card from the bound Item, which must be a PlayerNewArmy. InitialUIInfo
 * writes the name, class name and ability text and sets the class icon. It then reuses or creates
 * a small army card under ArmyCardPoint and passes null to reset its click and long-press events.
 * Attack and defence show either the army's base values or values computed against the hero in
 * Param[0]. ClearUIInfo empties ArmyCardPoint, so the next InitialUIInfo builds a new small card.
 */
using System;
using UnityEngine;
using Common.Players;
using HeavyDutyInspector;
using UnityEngine.UI;

public class ArmyBigCard : BaseResourceObj
{
    [Comment("名字")]
    public Text ArmyName;

    [Comment("特性描述")]
    public Text Ability;

    [Comment("職業ICON")]
    public Image SEPIcon;

    [Comment("職業名稱")]
    public Text UISepName;

    [Comment("ATK")]
    public Text ATKTxt;

    [Comment("DEF")]
    public Text DEFTxt;

    [Comment("Title")]
    public Text TitleTxt;

    [Comment("部隊角色容器")]
    public GameObject ArmyCardPoint;
    
    private PlayerSmallCardV2 _card;

    protected override void InitialUIInfo()
    {
        base.InitialUIInfo();

        // Items that fail the ExIsFrom check against PlayerNewArmy throw NotSupportedException
        // naming their actual type, before the cast below.
        if (!Item.ExIsFrom(typeof(PlayerNewArmy)))
            throw new NotSupportedException("部隊大卡導入錯誤的類別: " + Item.GetType());

        var army = (PlayerNewArmy)Item;

        ArmyName.text = army.Name;
        UISepName.text = army.Sep1Name;
        Ability.text = army.ArmyAbilityDescription;

        MainControl.Instance.SourceManager.SepIconSetting.Set(SEPIcon, army.Sep, false);

        // An existing small card under the container is refreshed with ResetUI for this army;
        // otherwise AddSmallCardObj creates one there.
        _card = ArmyCardPoint.GetComponentInChildren<PlayerSmallCardV2>();
        if (_card == null)
            _card = army.AddSmallCardObj(ArmyCardPoint).GetComponent<PlayerSmallCardV2>();
        else
            _card.ResetUI(army);

        _card.ResetClickEvent(null);
        _card.ResetLongPressDownEvent(null);

        // With no Param or a null first entry, the base TecAtk and TecDef are shown; otherwise
        // Param[0] must be a PlayerBase, and the values are computed for that hero.
        if (Param == null || Param[0] == null)
        {
            ATKTxt.text = army.TecAtk.ToString();
            DEFTxt.text = army.TecDef.ToString();
        }
        else
        {
            var hero = (PlayerBase)Param[0];
            ATKTxt.text = army.AtkByHero(hero).ToString();
            DEFTxt.text = army.DefByHero(hero).ToString();
        }
    }

    protected override void ClearUIInfo()
    {
        base.ClearUIInfo();
        // Removing the children means the next InitialUIInfo finds no PlayerSmallCardV2 and takes
        // the creation branch.
        ArmyCardPoint.ExRemoveAllChildren();
    }
}
