/*
 * Represents one building material row as a resource item with a Count, creatable from an id or
 * from a Json pair of id and count. Names, type name and star come from SettingsData.
 * AddToResource credits the player's data, and the Add*Obj methods load the material's own pooled
 * prefabs with this object.
 */
using Engine;
using UnityEngine;
using Common;
using Common.Settings.TablesV3;

public class BuildingMaterialItem : IResourceItem
{
    public BuildingMaterialItem(int buildingMaterialID)
    {
        // A missing row is only logged and the object is still built; Id, Name, TypeName and Star
        // read SettingsData and need the row to exist.
        SettingsData = Common.Settings.PBSettingsV3.BuildingMaterials[buildingMaterialID];

        if (SettingsData == null)
        {
            DebugEx.LogError("Store Error : 出現未知的建築材料編號 <", buildingMaterialID, ">");
        }
    }

    public BuildingMaterialItem(Json data)
        : this(data[1][0].IntValue)
    {
        // Count is read from element [1][1]; the chained constructor has already used [1][0] as
        // the id.
        Count = data[1][1].IntValue;
    }

    public BuildingMaterialsTable.Row SettingsData
    {
        get;
        protected set;
    }

    public int Count { get; set; }

    public ResourceItemType ResourceType
    {
        get
        {
            return ResourceItemType.BUILDING_MATERIALS;
        }
    }

    public string ResourceName
    {
        get
        {
            return Name;
        }
    }

    public void AddToResource()
    {
        // Credits Count units of this material to the player's data under Id.
        Common.Data.PBDatas.UserData.AddBuildingMaterialItem(Id, Count);
    }

    public void ShowTip(GameObject parent)
    {
        // The tip text goes through TipMsg, which returns ResourceName; changing TipMsg changes
        // only the tip, not ResourceName.
        TipManager.ShowTip(global::Tip.TipID.ItemTip, TipMsg, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0f));
    }

    private string TipMsg
    {
        get
        {
            return ResourceName;
        }
    }

    public GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        // Unlike the enhancement items, building materials have their own icon and small card
        // prefabs.
        BaseResourceObj obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/Icon/BuildingMaterialIcon", this, param);
        return obj.gameObject;
    }

    public GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/SmallCard/BuildingMaterialSmallCard", this, param);
        return obj.gameObject;
    }

    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
        return obj.gameObject;
    }

    public int Id
    {
        get
        {
            return SettingsData.Id;
        }
    }

    public string TypeName
    {
        get
        {
            return SettingsData.TypeName;
        }
    }

    public string Name
    {
        get
        {
            return SettingsData.MaterialName;
        }
    }

    public int Star
    {
        get
        {
            // Star is returned from the row as it is, without the int cast that the other item
            // classes use.
            return SettingsData.Star;
        }
    }

    public string UsingTypeName
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName;
        }
    }

    public string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3027].CnName;
        }
    }

    public string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1025].CnName;
        }
    }
}
