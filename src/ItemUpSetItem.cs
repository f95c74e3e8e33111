/*
 * Wraps a configured item-up set as a resource item. The constructor rejects set ids of zero or
 * below, loads the member ids from ItemUp.Set, and rejects an empty set. ItemUps builds ItemUpDB
 * objects from those ids when read. Adding to resources, tips and icons throw
 * NotSupportedException, and the card views log an error and return null.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// 道具集物件.
/// </summary>
public class ItemUpSetItem : IResourceItem
{
    /// <summary>
    /// Member ids from ItemUp.Set.GetItemUps; ItemUps skips any zero entries.
    /// </summary>
    protected System.Collections.Generic.IList<int> _itemUpIds;

    public ItemUpSetItem(int itemsetId)
    {
        if(itemsetId <= 0 )
        {
            throw new System.IndexOutOfRangeException("道具集id[" + itemsetId + "]範圍錯誤");
        }

        ItemUpsetId = itemsetId;
        // Called only for positive ids; an empty list is rejected just after.
        _itemUpIds = Common.Settings.PBSettingsV3.ItemUp.Set.GetItemUps(itemsetId);

        if(_itemUpIds.Count == 0){
			throw new System.IndexOutOfRangeException("道具集id[" + itemsetId + "]中沒有任何道具");
		}
    }

    /// <summary>
    /// 使用json資料建立一個道具集
    /// </summary>
    public ItemUpSetItem(Json data) : this(data[1][0].IntValue) { }

    public int ItemUpsetId { get; private set; }

    /// <summary>
    /// Neither constructor sets this, so it stays 0 unless a caller assigns it.
    /// </summary>
    public int Count { get; set; }

    public ResourceItemType ResourceType { get { return ResourceItemType.ITEM_UP_SET; } }

    public string ResourceName { get { return "道具集"; } }


    public void AddToResource()
    {
        throw new System.NotSupportedException("道具集無法加入資源中, 卡片資料必須由Server給定");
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

    public Common.EnhanceItem.ItemUpDB[] ItemUps
    {
        get
        {
            // Each read creates new ItemUpDB objects for the non-zero ids. For example, [2, 0, 5,
            // 0] gives two entries.
            System.Collections.Generic.List<Common.EnhanceItem.ItemUpDB> itemUpList = new System.Collections.Generic.List<Common.EnhanceItem.ItemUpDB>();
            for(int index = 0; index < _itemUpIds.Count; index++)
            {
                if (_itemUpIds[index] == 0) continue;
                var DB = new Common.EnhanceItem.ItemUpDB(_itemUpIds[index]);
                itemUpList.Add(DB);
            }

            return itemUpList.ToArray();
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
