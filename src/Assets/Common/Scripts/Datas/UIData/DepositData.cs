/*
 * Holds the purchasable gold and package offers. RequestProductState is a coroutine. It shows a
 * loading mask, sends RID501Request and maps each returned item id through the IAP or IAP.Package
 * settings table to a store product id. It then asks IAPManager for those products and rebuilds
 * GoldData and PackageData from the store products that match, taking amount, act string id and
 * alive state from the server reply. A server error or an empty store reply clears both offer
 * sets, and the mask is hidden before the coroutine ends normally.
 */
using Engine.IAP;
using Engine.Net;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 存储資料
    /// </summary>
    public class DepositData : BaseUIData
    {
        /// <summary>
        /// These are the keys of the server reply: iap and pac sections, each holding an item map
        /// keyed by setting id, an alive value and an optional act string id.
        /// </summary>
        private const string TAG_IAP = "iap";
        private const string TAG_PACKAGE = "pac";
        private const string SUBTAG_ITEM = "item";
        private const string SUBTAG_ALIVE = "alive";
        private const string SUBTAG_ACT = "act";
        public DepositData()
        {
            // 瑪法石選項
            GoldData = new InAppPurchaseTypeData(InAppPurchaseType.GOLD);

            // 大禮包
            PackageData = new InAppPurchaseTypeData(InAppPurchaseType.PACKAGE);
        }

        /// <summary>
        /// 瑪法石資料
        /// </summary>
        public InAppPurchaseTypeData GoldData
        {
            get;
            private set;
        }

        /// <summary>
        /// 大禮包資料
        /// </summary>
        public InAppPurchaseTypeData PackageData
        {
            get;
            private set;
        }   

        /// <summary>
        /// 取得購買存儲資料類型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public InAppPurchaseTypeData GetDataByType(InAppPurchaseType type)
        {
            // Any type other than GOLD or PACKAGE gets null.
            if (type == InAppPurchaseType.GOLD)
            {
                return GoldData;
            }
            else if (type == InAppPurchaseType.PACKAGE)
            {
                return PackageData;
            }
            return null;
        }

        /// <summary>
        /// 重置是否可以購買資料
        /// </summary>
        public override void clear()
        {
            // The base reset runs first, then both offer sets are reset.
            base.clear();
            GoldData.clear();
            PackageData.clear();
        }

        /// <summary>
        /// 向server取得購買存儲類型與是否行動存儲開啟或關閉的資料
        /// </summary>
        /// <param name="type"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public IEnumerator RequestProductState(InAppPurchaseType type, System.Action callBack)
        {
            MainControl.Instance.ShowLoadingMask();
            RID501Request req = new RID501Request(type);
            // The coroutine waits here until the server reply arrives.
            yield return NetManager.Send(req);
            if (req.IsResultCorrect())
            {
                // 必須檢查是否為空 不然抓Key時會Exception
                int iapCount = 0;
                int packageCount = 0;
                List<string> requestProductIds = new List<string>();
                // When a section is missing, its count stays 0 and it adds no product ids; the
                // build step below also skips that section.
                if (req.Result.ContainsKey(TAG_IAP))
                {
                    iapCount = req.Result[TAG_IAP][SUBTAG_ITEM].Keys.Length;
                    for (int i = 0; i < iapCount; i++)
                    {
                        int id = System.Convert.ToInt32(req.Result[TAG_IAP][SUBTAG_ITEM].Keys[i]);
                        var table = global::Common.Settings.PBSettingsV3.IAP;
                        // Ids missing from the settings table are dropped, so the store is asked
                        // only for products the table knows.
                        if (table.ContainsRow(id))
                        {
                            requestProductIds.Add(table[id].Product);
                            DebugEx.Log("get product from server", table[id].Product);                           
                        }
                    }
                }
                if (req.Result.ContainsKey(TAG_PACKAGE))
                {
                    packageCount = req.Result[TAG_PACKAGE][SUBTAG_ITEM].Keys.Length;
                    for (int i = 0; i < packageCount; i++)
                    {
                        int id = System.Convert.ToInt32(req.Result[TAG_PACKAGE][SUBTAG_ITEM].Keys[i]);
                        var table = global::Common.Settings.PBSettingsV3.IAP.Package;
                        if (table.ContainsRow(id))
                        {
                            requestProductIds.Add(table[id].Product);
                            DebugEx.Log("get product from server", table[id].Product);                           
                        }
                    }
                }

                // 向商店取得存儲資料
                RequestProduct request = new RequestProduct(requestProductIds.ToArray());
                // A single store query covers the gold and package product ids together.
                yield return IAPManager.GetProductList(request);
                // If the store returns no products, both offer sets are cleared and the callback
                // is not called.
                if (request.ProductStruct.Count > 0)
                {
                    // 商店品項
                    // 整理成物品列表
                    if (req.Result.ContainsKey(TAG_IAP))
                    {
                        IList<InAppPurchaseData> tempInAppPurchaseData = new List<InAppPurchaseData>();
                        for (int i = 0; i < iapCount; i++)
                        {
                            int id = System.Convert.ToInt32(req.Result[TAG_IAP][SUBTAG_ITEM].Keys[i]);
                            var table = global::Common.Settings.PBSettingsV3.IAP;
                            if (table[id] != null)
                            {
                                string productId = table[id].Product;
                                // This is a linear search for the store product with the same id;
                                // the first match is used and the search stops.
                                for (int j = 0; j < request.ProductStruct.Count; j++)
                                {
                                    if (request.ProductStruct[j].Id.Equals(productId))
                                    {
                                        InAppPurchaseData data = new InAppPurchaseData(InAppPurchaseType.GOLD, request.ProductStruct[j]);
                                        // Duplicates, as judged by InAppPurchaseData's own
                                        // equality, are skipped, and the amount is set only on the
                                        // entry that is kept.
                                        if (!tempInAppPurchaseData.Contains(data))
                                        {
                                            data.SetAmount(req.Result[TAG_IAP][SUBTAG_ITEM][id]);
                                            tempInAppPurchaseData.Add(data);
                                        }
                                        break;
                                    }
                                }
                            }
                        }

                        // A missing act entry is stored as -1.
                        if (req.Result[TAG_IAP].ContainsKey(SUBTAG_ACT))
                        {
                            GoldData.ActStringId = (int)req.Result[TAG_IAP][SUBTAG_ACT];
                        }
                        else
                        {
                            GoldData.ActStringId = -1;
                        }
                        
                        // The offer list is replaced as a whole.
                        GoldData.IAPDataList = tempInAppPurchaseData;
                        GoldData.SetAlive((int)req.Result[TAG_IAP][SUBTAG_ALIVE]);
                    }

                    // 限量大禮包
                    if (req.Result.ContainsKey(TAG_PACKAGE))
                    {
                        IList<InAppPurchaseData> tempPackageData = new List<InAppPurchaseData>();
                        for (int i = 0; i < packageCount; i++)
                        {
                            int id = System.Convert.ToInt32(req.Result[TAG_PACKAGE][SUBTAG_ITEM].Keys[i]);
                            var table = global::Common.Settings.PBSettingsV3.IAP.Package;
                            if (table[id] != null)
                            {
                                string productId = table[id].Product;
                                for (int j = 0; j < request.ProductStruct.Count; j++)
                                {
                                    if (request.ProductStruct[j].Id.Equals(productId))
                                    {
                                        InAppPurchaseData data = new InAppPurchaseData(InAppPurchaseType.PACKAGE, request.ProductStruct[j]);
                                        if (!tempPackageData.Contains(data))
                                        {
                                            data.SetAmount(req.Result[TAG_PACKAGE][SUBTAG_ITEM][id]);
                                            tempPackageData.Add(data);
                                        }
                                        break;
                                    }
                                }
                            }
                        }

                        if (req.Result[TAG_PACKAGE].ContainsKey(SUBTAG_ACT))
                        {
                            PackageData.ActStringId = (int)req.Result[TAG_PACKAGE][SUBTAG_ACT];
                        }
                        else
                        {
                            PackageData.ActStringId = -1;
                        }

                        PackageData.IAPDataList = tempPackageData;
                        PackageData.SetAlive((int)req.Result[TAG_PACKAGE][SUBTAG_ALIVE]);
                    }

                    // The callback runs only after the store returned at least one product.
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
                else
                {
                    DebugEx.Log("沒品項");
                    clear();
                }
            }
            else
            {
                // On a server error, the status is shown to the player and both offer sets are
                // cleared.
                MainControl.ShowNetErrorMsg("取得品項錯誤 : " + req.Status);
                clear();
            }
            MainControl.Instance.HideLoadingMask();
            yield break;
        }
    }
}
