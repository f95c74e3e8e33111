/*
 * Friend-slot reward read from Json by CountableResourceItem. Applying it adds Count to the user's
 * FriendSlot.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;
using Common;

/// <summary>
/// 朋友欄位物件
/// </summary>
public class FriendSlotItem : CountableResourceItem
{
    public FriendSlotItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.FRIEND_SLOT; }
    }

    public override void AddToResource()
    {
        UserData data = Common.Data.PBDatas.UserData;
        data.FriendSlot += Count;
    }

    public override string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1034].CnName;
        }
    }

    public override string UsingTypeMsg
    {
        get
        {
            // The StringBasic template is filled with Count, so the message reflects how many
            // slots are granted.
            return (Common.Settings.PBSettingsV3.Basic.StringBasic[3031].CnName).ExCombineString(Count);
        }
    }
}
