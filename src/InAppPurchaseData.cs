/*
 * Wraps one store product with its table row ID, type, bonus and purchase status. The constructor
 * resolves ID from the product id in the gold or package table. SetAmount later fills Bonus and
 * Status from server JSON. IconId and GoldAmount read table rows by ID and return 0 when ID is 0
 * or below.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Settings;
using Engine.IAP;

/// <summary>
/// 儲值商品資料
/// </summary>
public class InAppPurchaseData
{
    /// <summary>
    /// 商品狀態
    /// </summary>
    public enum IAPStatus
    {
        NORMAL = 0,
        BOUGHT_TIP = 1,
        DISABLE = 2,
    }

    #region 變數

    /// <summary>
    /// 設定檔編號
    /// </summary>
    public int ID { get; private set; }

    /// <summary>
    /// 額外贈送
    /// </summary>
    public int Bonus { get; private set; }

    /// <summary>
    /// 狀態
    /// </summary>
    public IAPStatus Status { get; set; }

    /// <summary>
    /// 類型
    /// </summary>
    public InAppPurchaseType IAPType { get; private set; }

    /// <summary>
    /// 商店商品資料
    /// </summary>
    public IAPProductStruct ProductData { get; private set; }

    #endregion 變數

    public InAppPurchaseData(InAppPurchaseType type, IAPProductStruct productData)
    {
        ProductData = productData;
        if (type == InAppPurchaseType.GOLD)
        {
            ID = PBSettingsV3.IAP.GetIDByProductId(ProductData.Id);
        }
        else if (type == InAppPurchaseType.PACKAGE)
        {
            ID = PBSettingsV3.IAP.Package.GetIDByProductId(ProductData.Id);
        }
        else
        {
            // Types other than GOLD and PACKAGE get -1, which IconId and GoldAmount treat as no
            // row and report 0.
            ID = -1;
        }
        IAPType = type;
    }

    /// <summary>
    /// 設定數量與狀態
    /// </summary>
    /// <param name="data"></param>
    public void SetAmount(Json data)
    {
        if (IAPType == InAppPurchaseType.GOLD)
        {
            // For gold, the JSON is a single number taken as the bonus, and the status is reset to
            // NORMAL.
            Bonus = (int)data;
            Status = IAPStatus.NORMAL;
        }
        else
        {
            data.IsArray = true;
            // For other types, the first array element decides availability. Any positive value or
            // -1 keeps the product buyable, so 0 or any other negative value disables it.
            if ((int)data[0] > 0 || (int)data[0] == -1)
            {
                Status = IAPStatus.NORMAL;
            }
            else
            {
                DebugEx.Log("SetAmount:", (int)data[0]);
                Status = IAPStatus.DISABLE;
            }
            if (data.Count > 1)
            {
                // A second element, when present, overrides the status just chosen. For example,
                // [0, 1] first sets DISABLE and then becomes BOUGHT_TIP.
                Status = (IAPStatus)(int)data[1];
            }
        }
    }

    /// <summary>
    /// 圖示編號
    /// </summary>
    public int IconId
    {
        get
        {
            if (IAPType == InAppPurchaseType.GOLD)
            {
                return ID <= 0 ? 0 : PBSettingsV3.IAP[ID].Icon;
            }
            if (IAPType == InAppPurchaseType.PACKAGE)
            {
                return ID <= 0 ? 0 : PBSettingsV3.IAP.Package[ID].Icon;
            }
            return 0;
        }
    }

    /// <summary>
    /// 金幣數量
    /// </summary>
    public int GoldAmount
    {
        get { return ID <= 0 ? 0 : PBSettingsV3.IAP[ID].Amount; }
    }
}
