/*
 * Parses one shrine shop entry from a positional Json array, turning the item and cost triples
 * into resource items and keeping the stock count.
 */
using static Common.Data.PBDatas;
using Common.Resource;

public class AllianceShrineItemData
{
    // 物品ID
    public int ItemId { get; set; }

    // 物品資料
    public IResourceItem Item { get; set; }

    // 花費資料
    public IResourceItem Cost { get; set; } 

    // 0:已沒貨, 1:庫存1,  2:庫存2,  … 
    public int InStock { get; set; }

    // Constructor
    public AllianceShrineItemData(Json data)
    {
        ItemId = (int)data[0];
        // In each triple, index 0 is cast to ResourceItemType, and index 2 is passed before index
        // 1 to GetResoureItemFromPackage.
        Item = PBResource.GetResoureItemFromPackage((ResourceItemType)(int)data[1][0], (int)(int)data[1][2], (int)data[1][1]);
        Cost = PBResource.GetResoureItemFromPackage((ResourceItemType)(int)data[2][0], (int)(int)data[2][2], (int)data[2][1]);
        InStock = (int)data[3];
    }

    public bool IsInStock
    {
        // Any positive stock is in stock; zero gives false.
        get { return InStock > 0 ? true : false; }
    }
}
