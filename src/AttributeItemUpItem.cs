/*
 * Represents an item-up material from the AttributeItemUp table as a resource item with an id and
 * a Count. It is built from an id or from a Json pair of id and count. Display goes through the
 * shared icon and big card prefabs, and AddToResource credits it to the player's data.
 */
using Engine;
using UnityEngine;
using Common;
using Common.Settings.TablesV3;

/// <summary>
/// 寶物授予物
/// </summary>
public class AttributeItemUpItem : IResourceItem
{
    public AttributeItemUpItem(int attributeItemUpID)
    {
        // A missing row is only logged; Id reads SettingsData, so later use of Id and Name needs
        // the row to exist.
        SettingsData = Common.Settings.PBSettingsV3.AttributeItemUp[attributeItemUpID];

        if (SettingsData == null)
        {
            DebugEx.LogError("Store Error : 出現未知的寶物授予資源編號 <", attributeItemUpID, ">");
        }
    }

    public AttributeItemUpItem(Json data)
        : this(data[1][0].IntValue)
    {
        // Count comes from element [1][1] after the chained constructor has used [1][0] as the id.
        Count = data[1][1].IntValue;
    }

    public AttributeItemUpTable.Row SettingsData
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
            return ResourceItemType.ATTRIBUTE_ITEM_UP;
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
        // Credits Count units of this item to the player's data under Id.
        Common.Data.PBDatas.UserData.AddItemUpItem(Id, Count);
    }

    public void ShowTip(GameObject parent)
    {
        TipManager.ShowTip(global::Tip.TipID.ItemTip, ResourceName, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0f));
    }

    public GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        // Icons for this type share the common item icon prefab with AttributeFoodItem.
        BaseResourceObj obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/Icon/CommonItemIcon", this, param);
        return obj.gameObject;
    }

    public GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        // There is no small card for this type: the error is logged and null returned, so callers
        // must handle a null GameObject.
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
        return null;
    }

    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
        return obj.gameObject;
    }
    #endregion

    /// <summary>
    /// Id
    /// </summary>
    public int Id
    {
        get
        {
            return SettingsData.Id;
        }
    }
    /// <summary>
    /// Name
    /// </summary>
    public string Name
    {
        get
        {
            // The name comes from a fresh table lookup on Id, not from SettingsData.
            return Common.Settings.PBSettingsV3.AttributeItemUp[Id].Name;
        }
    }
    /// <summary>
    /// 說明文字 使用類型 種類
    /// </summary>
    public string UsingTypeName
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName;
        }
    }
    /// <summary>
    /// 說明文字 使用類型 說明
    /// </summary>
    public string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3015].CnName;
        }
    }
    /// <summary>
    /// 說明文字 使用說明
    /// </summary>
    public string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1015].CnName;
        }
    }
}
