/*
 * Gold reward read from Json by CountableResourceItem. Applying it adds Count to the user's Gold,
 * and its usage texts come from fixed StringBasic rows.
 */
using UnityEngine;
using Common;

/// <summary>
/// 金幣物件
/// </summary>
public class GoldItem : CountableResourceItem
{
    public GoldItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.GOLD; }
    }

    public override void AddToResource()
    {
        Common.Data.UserData data = Common.Data.PBDatas.UserData;
        // Adds to the stored value, so two applications of 100 raise Gold by 200.
        data.Gold += Count;
    }

    public override string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1001].CnName;
        }
    }

    public override string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3001].CnName;
        }
    }
}
