/*
 * Wraps a configured food set as a resource item. The constructor rejects set ids of zero or
 * below, loads food ids from FoodSet, and rejects an empty set. Foods builds FoodItem objects from
 * those ids when read. Adding to resources, tips and icons throw NotSupportedException, and the
 * card views log an error and return null.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// 食物集物件.
/// </summary>
public class FoodSetItem : IResourceItem
{
    /// <summary>
    /// Food ids from FoodSet.GetFoods; zero entries are skipped by Foods.
    /// </summary>
    protected System.Collections.Generic.IList<int> _foodIds;

    public FoodSetItem(int foodsetId)
    {
        if(foodsetId <= 0 )
        {
            throw new System.IndexOutOfRangeException("食物集id[" + foodsetId + "]範圍錯誤");
        }

        FoodsetId = foodsetId;
        // Only positive ids reach this lookup; an empty list makes the following check throw.
        _foodIds = Common.Settings.PBSettingsV3.Food.FoodSet.GetFoods(foodsetId);

        if(_foodIds.Count == 0){
			throw new System.IndexOutOfRangeException("食物集id[" + foodsetId + "]中沒有任何食物");
		}
    }

    /// <summary>
    /// 使用json資料建立一個食物集
    /// </summary>
    public FoodSetItem(Json data) : this(data[1][0].IntValue) { }

    public int FoodsetId { get; private set; }

    /// <summary>
    /// Neither constructor sets this, so it stays 0 unless a caller assigns it.
    /// </summary>
    public int Count { get; set; }

    public ResourceItemType ResourceType { get { return ResourceItemType.FOOD_SET; } }

    public string ResourceName { get { return "食物集"; } }


    public void AddToResource()
    {
        throw new System.NotSupportedException("食物集無法加入資源中, 卡片資料必須由Server給定");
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

    public FoodItem[] Foods
    {
        get
        {
            // New FoodItem instances are created on every read. Each FoodItem constructor logs,
            // but does not throw, when its id has no settings row. For example, ids [6, 0, 9] give
            // two foods.
            System.Collections.Generic.List<FoodItem> foodItemList = new System.Collections.Generic.List<FoodItem>();
            for(int index = 0; index < _foodIds.Count; index++)
            {
                if (_foodIds[index] == 0) continue;
                var DB = new FoodItem(_foodIds[index]);
                foodItemList.Add(DB);
            }

            return foodItemList.ToArray();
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
