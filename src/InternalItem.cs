/*
 * Internal-training reward read from Json by CountableResourceItem. Applying it adds Count to the
 * user's Internal value, and its usage text embeds Count.
 */
using UnityEngine;
using Common;

/// <summary>
///内育物件
/// </summary>
public class InternalItem : CountableResourceItem
{
    public InternalItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.INTERNAL; }
    }

    public override void AddToResource()
    {
       Common.Data.UserData data = Common.Data.PBDatas.UserData;
       data.Internal += Count;
    }

    public override string UsingTypeName
    {
        get
        {
            // Uses the ResourceType enum value as the StringBasic row index.
            return Common.Settings.PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName;
        }
    }

    public override string UsingTypeMsg
    {
        get
        {
            // Combines the template row with Count, so the message shows the granted amount.
            return (Common.Settings.PBSettingsV3.Basic.StringBasic[3028].CnName).ExCombineString(Count);
        }
    }

    public override string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1031].CnName;
        }
    }
}
