/*
 * Represents a market item from the Store settings table, looked up by id. The Json constructor
 * reads the id and Mount from data[1], and SetData later replaces Mount and Inventory from a
 * two-element array. Most properties read straight from the settings row. Value and the usage
 * messages branch on StoreType, and for BUY_RESOURCE they read a packed array in the row's Value
 * and hand off to the resource item that GetResoureItemFromPackage builds from it. CheckOverflow
 * compares the user's current stamina, cross key or internal amount with the row's Limit.
 * AddToResource only clears a market UI flag.
 */
using UnityEngine;
using Common.Settings;
using Common.Settings.TablesV3;
using Common.Data;
using Assets.Common.Scripts.Datas.UIData;
/// <summary>
/// User所擁有的市集道具
/// </summary>
public class StoreItem : IResourceItem
{
    /// <summary>
    /// Constructor. Create New 
    /// </summary>
    /// <param name="storeID"></param>
    public StoreItem(int storeID)
    {
        // A null row only logs an error; the object is still built, and SettingsData can stay
        // null.
        SettingsData = PBSettingsV3.Store[storeID];
        if (SettingsData == null)
        {
            DebugEx.LogError("Store Error : 出現未知的市集道具編號 <" + storeID + ">");
        }
    }
    /// <summary>
    /// Constructor :Load From DB
    /// </summary>
    /// <param name="data">Data.</param>
    public StoreItem(Json data) : this(data[1][0].IntValue){
        // Mount is set only after the chained constructor has resolved SettingsData.
        Mount = data[1][1].IntValue;
    }

    #region -- resource basic --
    public StoreTable.Row SettingsData { get; protected set; }
    public int Mount { get; protected set; }
    public int Inventory { get; protected set; }

    public void SetData(Json data)
    {
        // The Json is marked as an array before its positional reads: index 0 goes to Mount and
        // index 1 to Inventory.
        data.IsArray = true;
        Mount = data[0].IntValue;
        Inventory = data[1].IntValue;
    }

    #endregion

    #region -- IResource --
    public ResourceItemType ResourceType { get { return ResourceItemType.CONSUME; } }
    public string ResourceName { get { return Name; } }
    public void AddToResource()
    {
        MarketUIData ui = (MarketUIData)PBDatas.UIDatas.UI(SID.MarketController);

        //全面更新
        ui.GeneralUpdateFlag = false;
      
        DebugEx.Log("市集道具資源 AddToResource");
       
    }
    #endregion

    #region -- IResourceID --
    /// <summary>
    /// The Icon column is passed to Resources.Load unchanged as the asset path.
    /// </summary>
    public Texture ResourceIcon { get { return (Texture)Resources.Load(Icon); } }

    /// <summary>
    /// 顯示tip
    /// </summary>
    /// <param name="parent"></param>
    public void ShowTip(GameObject parent)
    {
        TipManager.ShowTip(Tip.TipID.ItemTip, Name, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0), null);
    }

    #region -- UI 資源卡片 --

    /// <summary>
    /// 資源ICON物件生成
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj resourceObj;
        resourceObj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/Icon/CommonItemIcon", this, param);
        return resourceObj.gameObject;
    }

    /// <summary>
    /// 小卡生成
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj resourceObj;
        resourceObj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/SmallCard/CommonSmallCard", this, param);
        return resourceObj.gameObject;
    }

    /// <summary>
    /// 大卡生成
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj resourceObj;
        resourceObj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
        return resourceObj.gameObject;
    }
    #endregion

    #region -- self index--
    public int Id { get { return SettingsData.Id; } }
    #endregion

    #region -- settings index --
    public string Name { get { return SettingsData.Name; } }
    public int Level { get { return SettingsData.Level; } }
    public StoreType Type { get { return SettingsData.Type; } }
    public int Value {
        get
        {
            // For BUY_RESOURCE, Value is an array and element 2 is returned, the same element
            // passed second to GetResoureItemFromPackage. Other types cast the whole Value to int.
            if (Type == StoreType.BUY_RESOURCE) return SettingsData.Value[2].IntValue;
            return (int)SettingsData.Value;
        }
    }
    public int Limit { get { return SettingsData.Limit; } }
    public string Description { get { return SettingsData.Description; } }
    public string Icon { get { return SettingsData.Icon; } }
    /// <summary>
    /// The getter reads the row's Count and the setter discards assignments, so writes through
    /// IResourceItem have no effect.
    /// </summary>
    public int Count { get { return SettingsData.Count; } set{} }
    public ResourceItemType Currency { get { return SettingsData.Currency;} }
    #endregion

    #region -- methods --
    /// <summary>
    /// 價格計算
    /// </summary>
    /// <param name="buyNum"></param>
    /// <returns></returns>
    public int Price(int buyNum)
    {
        return SettingsData.Price(buyNum);
    }
    /// <summary>
    /// 檢查是否超過上限
    /// </summary>
    /// <returns></returns>
    public bool CheckOverflow()
    {
        bool isOverFlow = false;
        // A Limit of 0 or less skips the check and returns false. Only three store types are
        // checked, and any other type with a positive Limit also returns false.
        if (Limit > 0)
        {
            UserData userData = PBDatas.UserData;
            string resName = string.Empty;
            switch (Type)
            {
                case StoreType.RESTORE_STAMINA:
                    // The comparison is inclusive: with Limit 100 and stamina 100 the item counts
                    // as overflowing.
                    isOverFlow = userData.Stamina >= Limit;
                    resName = PBSettingsV3.Basic[3].CnName;
                    break;
                case StoreType.ADD_CROSS:
                    isOverFlow = userData.CrossKey >= Limit;
                    resName = PBSettingsV3.Basic[12].CnName;
                    break;
                case StoreType.ADD_INTERNAL:
                    isOverFlow = userData.Internal >= Limit;
                    resName = PBSettingsV3.Basic[19].CnName;
                    break;
            }
            if (isOverFlow)
            {
                // An OK dialog titled with the matching resource name from the basic table is
                // shown before true is returned.
                CommonMessage.createOkUI(resName, null, string.Empty, string.Empty);
            }
        }
        return isOverFlow;
    }
    #endregion

    #region -- extention method --
    public string Path { get { return "images/items/store/store{1}.png".ExCombineString(Icon); } }
    #endregion

    #region -- 資源使用 --
    
    public string UsingTypeName { get { return PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName; } }
    public string UsingTypeMsg { get {
            // RESTORE_STAMINA fills template 3023 with Value. BUY_RESOURCE builds the packed
            // resource, with its type taken from Value[0], and returns its message. Every other
            // type falls back to the item's Name.
            if (Type == StoreType.RESTORE_STAMINA) return PBSettingsV3.Basic.StringBasic[3023].CnName.ExCombineString(Value);
            else if (Type == StoreType.BUY_RESOURCE)
            {
                IResourceItem res = Common.Resource.PBResource.GetResoureItemFromPackage((ResourceItemType)SettingsData.Value[0].IntValue, SettingsData.Value[2].IntValue, SettingsData.Value[1].IntValue);
                return res.UsingTypeMsg;
            }
            return ResourceName;
        } }
    public string UsingDescriptionMsg { get {
            // The four listed types each map to a fixed basic string, BUY_RESOURCE hands off to
            // the packed resource, and any other type returns an empty string.
            if (Type == StoreType.RESTORE_STAMINA) return PBSettingsV3.Basic.StringBasic[1019].CnName;
            else if (Type == StoreType.ADD_CROSS) return PBSettingsV3.Basic.StringBasic[1026].CnName;
            else if (Type == StoreType.ADD_INTERNAL) return PBSettingsV3.Basic.StringBasic[1027].CnName;
            else if (Type == StoreType.ROB_PROTECT) return PBSettingsV3.Basic.StringBasic[1028].CnName;
            else if (Type == StoreType.BUY_RESOURCE)
            {
                IResourceItem res = Common.Resource.PBResource.GetResoureItemFromPackage((ResourceItemType)SettingsData.Value[0].IntValue, SettingsData.Value[2].IntValue, SettingsData.Value[1].IntValue);
                return res.UsingDescriptionMsg;
            }
            return string.Empty;
        } }
    #endregion
    #endregion

}
