/*
 * Common-chip reward backed by a CommonChip settings row. Id, Name and IconID are all read from
 * that row. AddToResource adds Count chips of Id to the user data. The icon and card methods load
 * fixed prefabs from ResourcePool and pass this item to them, and the tip shows the row name above
 * the parent object.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;

/// <summary>
/// 共用碎片物件
/// </summary> 
public class CommonChipDB : IResourceItem
{
    public CommonChipDB(int commonChip)
    {
        // An unknown id only logs an error and does not throw, leaving SettingsData null; Id, Name
        // and IconID read from it afterwards.
        SettingsData = Common.Settings.PBSettingsV3.CommonChip[commonChip];

		if(SettingsData == null){
			DebugEx.LogError("Store Error : 出現未知的共用碎片資源編號 <" , commonChip , ">");
		}
    }

    public CommonChipDB(Json data) : this(data[1][0].IntValue)
    {
        // Json layout is [x, [id, count]]. For example, [x, [12, 3]] gives chip 12 with Count 3.
        Count = data[1][1].IntValue;
    }

    public string IconID
    {
        get { return SettingsData.IconId.ToString(); }
    }

    public Common.Settings.TablesV3.CommonChipTable.Row SettingsData { get; protected set; }
    public int Count { get; set; }

    public ResourceItemType ResourceType { get { return ResourceItemType.COMMON_CHIP; } }
    public string ResourceName { get { return Name; } }

    public void AddToResource()
    {
        PBDatas.UserData.AddCommonChipItem(Id, Count);
    }

    public void ShowTip(GameObject parent)
    {
        // Tip position is the parent's world x, with y raised by 50, at z 0.
        TipManager.ShowTip(Tip.TipID.Tip_1, ResourceName, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0));
    }

    public GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        var obj = ResourcePool.Instance.Load(parent,
            "prefabs/ResourceItem/Icon/CommonChipIcon", this, param);
        return obj.gameObject;
    }

    public GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        var obj = ResourcePool.Instance.Load(parent,
            "prefabs/ResourceItem/SmallCard/CommonChipSmallCard", this, param);
        return obj.gameObject;
    }

    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        // The big card uses the shared item prefab instead of a chip-specific one.
        var obj = ResourcePool.Instance.Load(parent,
            "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
        return obj.gameObject;
    }

    public int Id { get { return SettingsData.Id; } }
    public string Name{ get { return SettingsData.Name; } }

    public string UsingTypeName
    {
        get
        {
            // The enum value of ResourceType is used as the row index into StringBasic.
            return Common.Settings.PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName;
        }
    }

    public string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3020].CnName;
        }
    }

    public string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1013].CnName;
        }
    }
}
