/*
 * Token resource identified by an id into the Token settings table, with Count as the amount; the
 * Json constructor reads the id and amount from data[1]. It also implements IResourceID so a
 * required amount can be compared with what the user holds: OwnAmount queries user data by ItemID,
 * and Disparity gives the shortfall. AddToResource adds Count to the user's tokens for this id.
 * The display name comes from PBResource, and small and big card requests log an error and return
 * null.
 */
using UnityEngine;
using Common.Data;
using Common.Settings;

public class TokenItem : IResourceID, IResourceItem
{
    public int Id;

    public TokenItem(int id)
    {
        // Id is stored before the table lookup and does not depend on it, so ItemID, ResourceName
        // and AddToResource still receive the id when the row is missing.
        Id = id;
        SettingsData = PBSettingsV3.Token[id];
        if (SettingsData == null)
        {
            DebugEx.LogError("TokenItem Error : 出現未知的Token資源編號 <" + id + ">");
        }
    }
    public TokenItem(Json data) : this(data[1][0].IntValue)
    {
        Count = data[1][1].IntValue;
    }

    //===================================================
    // - 用TokenItem因為不想新增一個TokenDatFormat
    //===================================================

    public int ItemID
    {
        get
        {
            return Id;
        }
    }

    public int OwnAmount
    {
        get
        {
            return PBDatas.UserData.GetToken(ItemID);
        }
    }

    public int Disparity
    {
        get
        {
            // The shortfall never goes negative. With Count 10, owning 4 gives 6 and owning 12
            // gives 0.
            if (OwnAmount >= Count) return 0;
            else return Count - OwnAmount;
        }
    }

    public Common.Settings.TablesV3.TokenTable.Row SettingsData { get; protected set; }

    public int Count { get; set; }

    public string ResourceName { get { return Common.Resource.PBResource.ResourceTypeName(ResourceType,Id); } }

    public ResourceItemType ResourceType { get { return ResourceItemType.TOKEN; } }

    public void AddToResource()
    {
        PBDatas.UserData.AddToken(Id, Count);
    }

    public void ShowTip(GameObject parent)
    {
        TipManager.ShowTip(Tip.TipID.ItemTip, ResourceName, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0), null);
    }

    #region -- 資源使用 --

    public string UsingTypeName { get { return PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName; } }
    public string UsingTypeMsg { get { return PBSettingsV3.Basic.StringBasic[3030].CnName; } }
    public string UsingDescriptionMsg { get { return PBSettingsV3.Basic.StringBasic[1033].CnName; } }

    #endregion

    #region -- UI 資源卡片 --

    /// <summary>
    /// 資源ICON物件生成
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public GameObject AddIconObj(GameObject parent,object[] param = null)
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
        // Tokens have neither card type, so both card builders return null and callers must check
        // for it.
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
        return null;
    }

    /// <summary>
    /// 大卡生成
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的大卡!");
        return null;
    }

    #endregion
}
