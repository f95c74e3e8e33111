/*
 * Card-slot reward whose amount is read from Json by CountableResourceItem. Applying it raises the
 * user's CardSlot by Count.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;
using Common;

/// <summary>
/// 卡片欄位物件
/// </summary>
public class CardSlotItem : CountableResourceItem
{
    public CardSlotItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.CARD_SLOT; }
    }

    public override void AddToResource()
    {
        UserData data = Common.Data.PBDatas.UserData;
        data.CardSlot += Count;
    }

    public override string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1020].CnName;
        }
    }

    public override string UsingTypeMsg
    {
        get
        {
            // Fills a fixed string row with Count through ExCombineString, so the text shown
            // follows the reward amount.
            return (Common.Settings.PBSettingsV3.Basic.StringBasic[3024].CnName).ExCombineString(Count);
        }
    }
}
