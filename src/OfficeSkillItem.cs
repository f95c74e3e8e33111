/*
 * Wraps one office point skill row from the OfficePoint settings table, with its level held in
 * Count, and exposes it through IResourceItem. The Json constructor reads the skill id from
 * data[1][0] and the level from data[1][1], and chains to the id constructor, which looks up the
 * row. AddToResource writes the level into the office UI data's PointLV map and never lowers a
 * level already stored there. Name and UsingTypeMsg build display text from settings string tables
 * and from the output and recovery values that user data computes for this skill at level Count.
 */
using UnityEngine;
using Common.Settings;
using Common.Settings.TablesV3;
using Common.Data;
using Assets.Common.Scripts.Datas.UIData;

/// <summary>
/// 官廳升級點數技能 
/// </summary>
public class OfficeSkillItem : IResourceItem
{
    /// <summary>
    /// Constructor. Create New 
    /// </summary>
    /// <param name="officeItemID"></param>
    public OfficeSkillItem(int officeItemID)
    {
        // When the lookup yields null, only an error is logged and construction goes on, so
        // SettingsData can be null afterwards.
        SettingsData = PBSettingsV3.OfficePoint[officeItemID];
        if (SettingsData == null)
        {
            DebugEx.LogError("Store Error : 出現未知的技能編號 <" + officeItemID + ">");
        }
    }
    /// <summary>
    /// Constructor :Load From DB
    /// </summary>
    /// <param name="data">Data.</param>
    public OfficeSkillItem(Json data) : this(data[1][0].IntValue){
        // Count is set only after the chained constructor has resolved SettingsData from
        // data[1][0].
        Count = data[1][1].IntValue;
    }

    #region -- resource basic --
    public OfficePointTable.Row SettingsData { get; protected set; }
    public int Count { get; set; }
    #endregion

    #region -- IResource --
    public ResourceItemType ResourceType { get { return ResourceItemType.OFFICE_SKILL; } }
    public string ResourceName { get { return PBSettingsV3.Basic[38].CnName; } }
    public void AddToResource()
    {
        OfficeUIData ui = (OfficeUIData)PBDatas.UIDatas.UI(SID.OfficeController);
        // The stored level can only rise. A missing key takes Count. With a stored 3, an incoming
        // 2 leaves 3 and an incoming 5 sets 5.
        if(!ui.PointLV.ContainsKey((OfficePointItemType)Id))
        {
            ui.PointLV[(OfficePointItemType)Id] = Count;
        }
        else if (ui.PointLV[(OfficePointItemType)Id] < Count)
        {
            ui.PointLV[(OfficePointItemType)Id] = Count;
        }
    }
    #endregion
    #region -- IResourceID --
    /// <summary>
    /// The path uses the fixed category 17 and the row Id, so Id 4 loads images/items/item_17_4.
    /// </summary>
    public Texture ResourceIcon { get { return (Texture)Resources.Load("images/items/item_" + 17 + "_" + Id); } }

    /// <summary>
    /// 顯示tip
    /// </summary>
    /// <param name="parent"></param>
    public void ShowTip(GameObject parent)
    {
        // The tip sits 50 units above the parent's position at z 0 and shows the multi-line Name
        // text.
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
        // There is no small card for this type, so callers must handle the null return.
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
        BaseResourceObj resourceObj;
        resourceObj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
        return resourceObj.gameObject;
    }
    #endregion
    
    #region -- self index--
    public int Id { get { return SettingsData.Id; } }
    #endregion
    #region -- settings index --
    public string Name { get {
            string LV = "LV." + Count;
            string nameString;
            // String keys are 1101000 plus Id, so Id 4 reads row 1101004. A missing row gives an
            // empty name and logs an error, and the rest of the text is still built.
            int index = 1101000 + Id;
            nameString = PBSettingsV3.OfficeMall.String.ContainsRow(index) ? PBSettingsV3.OfficeMall.String[index].Name + " " + LV : string.Empty;
            if (!PBSettingsV3.OfficeMall.String.ContainsRow(index))
            {
                DebugEx.LogError("官廳建設字串表錯誤 ID:" + index);
            }
            string output;
            // Both lines fill a template from StringOfficePoint with values computed for this
            // skill type at level Count.
            output = PBSettingsV3.OfficePoint.StringOfficePoint[208].Msg.ExCombineString(PBDatas.UserData.OutPutByTypeLv((OfficePointItemType)Id, Count));
            string recovery;
            recovery = PBSettingsV3.OfficePoint.StringOfficePoint[209].Msg.ExCombineString(PBDatas.UserData.RecoveryByTypeLv((OfficePointItemType)Id,Count));
            // The result has four lines: name with level, output, recovery, then a fixed closing
            // message.
            return nameString + "\n" + output + "\n" + recovery + "\n" + PBSettingsV3.OfficePoint.StringOfficePoint[236].Msg;
        } }
    #endregion
    #region -- 資源使用 Msg --
    public string UsingTypeName { get { return PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName; } }
    public string UsingTypeMsg {
        get
        {
            int index = 1101000 + Id;
            // Template 3025 is filled with the skill name and with the output and recovery at
            // level Count.
            return PBSettingsV3.Basic.StringBasic[3025].CnName.ExCombineString(PBSettingsV3.OfficeMall.String[index].Name, PBDatas.UserData.OutPutByTypeLv((OfficePointItemType)Id, Count), PBDatas.UserData.RecoveryByTypeLv((OfficePointItemType)Id, Count));
        }
    }
    public string UsingDescriptionMsg { get { return PBSettingsV3.Basic.StringBasic[1018].CnName; } }
    #endregion
    #endregion
}
