/*
 * Friend-stone reward read from Json by CountableResourceItem. Applying it adds Count to the
 * user's FriendStone, and its usage texts come from fixed StringBasic rows.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;
using Common;

/// <summary>
/// 友情石物件
/// </summary>
public class FriendStoneItem : CountableResourceItem
{
    public FriendStoneItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.FRIEND_STONE; }
    }

    public override void AddToResource()
    {
        UserData data = Common.Data.PBDatas.UserData;
        // Accumulates onto the existing FriendStone total rather than replacing it.
        data.FriendStone += Count;
    }

    public override string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1006].CnName;
        }
    }

    public override string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3008].CnName;
        }
    }
}
