/*
 * Represents an enhancement material from the AttributeEnhance table, holding its id and a Count,
 * and exposes it through IResourceItem for display and for crediting to the player. Both
 * constructors read the same table row, and the Json one also sets Count.
 */
using Engine;
using UnityEngine;
using Common;
using Common.Settings.TablesV3;

/// <summary>
/// 強化素材
/// </summary>
public class AttributeFoodItem : IResourceItem
{
    public AttributeFoodItem(int attributeItemUpID)
    {
        // A missing row is only logged; Id reads SettingsData, so later calls to Id and Name need
        // the row to exist.
        SettingsData = Common.Settings.PBSettingsV3.AttributeEnhance[attributeItemUpID];

        if(SettingsData == null)
        {
            DebugEx.LogError("Store Error : 出現未知的強化資源編號 <", attributeItemUpID, ">");
        }
    }

    public AttributeFoodItem(Json data)
        : this(data[1][0].IntValue)
    {
        // Count comes from element [1][1] after the chained constructor has read the id from
        // [1][0].
        Count = data[1][1].IntValue;
    }

    public AttributeEnhanceTable.Row SettingsData
    {
        get;
        protected set;
    }

    /// <summary>
    /// 道具數量
    /// </summary>
    public int Count { get; set; }

    #region IResourceItem 實作
    public ResourceItemType ResourceType
    {
        get
        {
            return ResourceItemType.ATTRIBUTE_FOOD;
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
        Common.Data.PBDatas.UserData.AddEnhanceFoodItem(Id, Count);
    }

    public void ShowTip(GameObject parent)
    {
        TipManager.ShowTip(global::Tip.TipID.ItemTip, ResourceName, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0f));
    }

    public GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/Icon/CommonItemIcon", this, param);
        return obj.gameObject;
    }

    public GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        // No small card prefab exists for this type: the error is logged and null returned, so
        // callers must handle a null GameObject.
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
        return null;
    }

    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
        return obj.gameObject;
    }
    #endregion

    public int Id
    {
        get
        {
            return SettingsData.Id;
        }
    }

    public string Name
    {
        get
        {
            // The name is read by a new table lookup on Id rather than from SettingsData.
            return Common.Settings.PBSettingsV3.AttributeEnhance[Id].Name;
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
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3014].CnName;
        }
    }

    public string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1014].CnName;
        }
    }
}
