/*
 * Wish stone countable resource, where applying it adds Count to the user's WishStone. As
 * IResourceID it reports a fixed ItemID of 0, uses the user's wish stone total as OwnAmount, and
 * gives the shortfall against Count as Disparity.
 */
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common;

public class WishStoneItem : CountableResourceItem, IResourceID
{
    public WishStoneItem(Json db) : base(db)
    {

    }

    public override ResourceItemType ResourceType
    {
        get
        {
            return ResourceItemType.WISH_STONE;
        }
    }

    public override void AddToResource()
    {
        UserData userData = PBDatas.UserData;
        userData.WishStone += Count;
    }

    public int ItemID
    {
        get
        {
            return 0;
        }
    }

    public int OwnAmount
    {
        get
        {
            return PBDatas.UserData.WishStone;
        }
    }

    public int Disparity
    {
        get
        {
            // With Count 5, owning 3 gives 2; owning 5 or more gives 0.
            if (OwnAmount >= Count) return 0;
            else return Count - OwnAmount;
        }
    }

    #region -- 資源使用 Msg --
    public override string UsingDescriptionMsg { get { return PBSettingsV3.Basic.StringBasic[1024].CnName; } }
    public override string UsingTypeMsg { get { return PBSettingsV3.Basic.StringBasic[3026].CnName; } }
    #endregion
}
