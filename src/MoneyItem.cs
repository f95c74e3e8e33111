/*
 * Money reward read from Json by CountableResourceItem. It also implements IResourceID, so callers
 * can compare the amount against the user's current Money. Applying it adds Count to Money.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;
using Common;

/// <summary>
/// 玩家幣物件
/// </summary>
public class MoneyItem : CountableResourceItem, IResourceID
{
    public MoneyItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.MONEY; }
    }

    public override void AddToResource()
    {
        UserData data = Common.Data.PBDatas.UserData;
        data.Money += Count;
    }

    #region IResourceID
    /// <summary>
    /// Money has no item id, so a fixed 0 is reported.
    /// </summary>
    public int ItemID { get { return 0; } }

    public int OwnAmount
    {
        get { return Common.Data.PBDatas.UserData.Money; }
    }

    public int Disparity
    {
        // Amount still missing, never negative. For example, Count 500 with 120 owned gives 380,
        // and 600 owned gives 0.
        get { return (OwnAmount >= Count) ? 0 : Count - OwnAmount; }
    }
    #endregion

    public override string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1002].CnName;
        }
    }

    public override string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3002].CnName;
        }
    }
}
