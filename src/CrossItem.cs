/*
 * Cross-key reward read from Json by CountableResourceItem. Applying it adds Count to the user's
 * CrossKey, and its usage texts come from fixed StringBasic rows.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;
using Common;

/// <summary>
/// 派遣物件
/// </summary>
public class CrossItem : CountableResourceItem
{
    public CrossItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.CROSS_KEY; }
    }

    public override void AddToResource()
    {
        UserData data = Common.Data.PBDatas.UserData;
        // Adds to the current value, so applying the item twice grants the amount twice.
        data.CrossKey += Count;
    }

    public override string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1005].CnName;
        }
    }

    public override string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3006].CnName;
        }
    }
}
