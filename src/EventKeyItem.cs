/*
 * Event-key reward read from Json by CountableResourceItem. Applying it adds Count to the user's
 * EventKey, and its usage texts come from fixed StringBasic rows.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;
using Common;

/// <summary>
/// 事件The KEY物件
/// </summary>
public class EventKeyItem : CountableResourceItem
{
    public EventKeyItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.EVENT_KEY; }
    }

    public override void AddToResource()
    {
        UserData data = Common.Data.PBDatas.UserData;
        // Adds to the existing EventKey total rather than replacing it.
        data.EventKey += Count;
    }

    public override string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1016].CnName;
        }
    }

    public override string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3021].CnName;
        }
    }
}
