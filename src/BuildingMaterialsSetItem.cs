/*
 * Wraps a configured building-material set as a resource item. The constructor rejects set ids of
 * zero or below, loads the member ids from the building-material settings, and rejects a set with
 * no members. BuildMaterials turns those ids into BuildingMaterialItem objects when read.
 * AddToResource, ShowTip and AddIconObj throw NotSupportedException, and the two card methods log
 * an error and return null, so the type is only usable for listing its contents.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// 建築資源集物件
/// </summary>
public class BuildingMaterialsSetItem : IResourceItem
{
    /// <summary>
    /// Member ids as returned by the settings lookup; BuildMaterials skips any zero entries.
    /// </summary>
    protected System.Collections.Generic.IList<int> _buildMaterialsSetIds;

    public BuildingMaterialsSetItem(int buildMaterialsSetIds)
    {
        if (buildMaterialsSetIds <= 0)
        {
            throw new System.IndexOutOfRangeException("建築資源集id[" + buildMaterialsSetIds + "]範圍錯誤");
        }

        BuildingMaterialsSetId = buildMaterialsSetIds;
        // Runs only after the range check, so the lookup never receives a zero or negative id; the
        // empty check below then throws for a set with no members.
        _buildMaterialsSetIds = Common.Settings.PBSettingsV3.BuildingMaterials.BuildingMaterialsSet.GetBuildingMaterials(buildMaterialsSetIds);

        if(_buildMaterialsSetIds.Count == 0){
			throw new System.IndexOutOfRangeException("建築資源集id[" + buildMaterialsSetIds + "]中沒有任何資源");
		}
    }

    /// <summary>
    /// 使用json資料建立一個建築資源集
    /// </summary>
    public BuildingMaterialsSetItem(Json data) : this(data[1][0].IntValue) { }

    public int BuildingMaterialsSetId { get; private set; }

    /// <summary>
    /// Neither constructor fills this, so it stays 0 unless a caller assigns it.
    /// </summary>
    public int Count { get; set; }

    public ResourceItemType ResourceType { get { return ResourceItemType.BUILDING_MATERIALS_SET; } }

    public string ResourceName { get { return "建築資源集"; } }


    public void AddToResource()
    {
        throw new System.NotSupportedException("建築資源集無法加入資源中, 卡片資料必須由Server給定");
    }

    public void ShowTip(GameObject parent)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源Tip物件(待補)", ResourceType));
    }

    public GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源Icon物件(待補)", ResourceType));
    }

    public GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
        return null;
    }

    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的大卡!");
        return null;
    }

    public BuildingMaterialItem[] BuildMaterials
    {
        get
        {
            // Builds a new array on every read, creating a fresh BuildingMaterialItem for each
            // non-zero id. For example, ids [5, 0, 7] give two items.
            System.Collections.Generic.List<BuildingMaterialItem> buildingMaterialItemList = new System.Collections.Generic.List<BuildingMaterialItem>();
            for(int index = 0; index < _buildMaterialsSetIds.Count; index++)
            {
                if (_buildMaterialsSetIds[index] == 0) continue;
                var DB = new BuildingMaterialItem(_buildMaterialsSetIds[index]);
                buildingMaterialItemList.Add(DB);
            }
            return buildingMaterialItemList.ToArray();
        }
    }

    public string UsingTypeName
    {
        get
        {
            return string.Empty;
        }
    }

    public string UsingTypeMsg
    {
        get
        {
            return string.Empty;
        }
    }

    public string UsingDescriptionMsg
    {
        get
        {
            return string.Empty;
        }
    }
}
