/*
 * Caches one in-app-purchase category's products with a freshness countdown. When the countdown
 * ends and listeners are registered, product state is re-requested through the deposit
 * controller's data and ALIVE_UPDATE is dispatched. Purchase runs a platform transaction and then
 * posts the receipt with RID502, granting items and updating package amounts.
 */
using Engine.IAP;
using System.Collections.Generic;
using UniLinq;


namespace Assets.Common.Scripts.Datas.UIData
{
    public class InAppPurchaseTypeData
    {
        /// <summary>
        /// Assigned from outside; it can be null until then, which clear checks.
        /// </summary>
        public IList<InAppPurchaseData> IAPDataList;

        public InAppPurchaseTypeData(InAppPurchaseType type)
        {
            IAPType = type;
        }

        public int ActStringId { get; set; }
        /// <summary>
        /// 目前資料是存哪種形式
        /// </summary>
        public InAppPurchaseType IAPType { get; private set; }

        public DepositDataEvent Event = new DepositDataEvent();
        private int _alive;
        /// <summary>
        /// Removes any timer owned by this object first, so repeated calls leave one countdown;
        /// each tick mirrors the remaining seconds into _alive.
        /// </summary>
        internal void SetAlive(int sec)
        {
            TimerEx.RemoveTimer(this);
            TimerEx.Countdown(this, sec)
                .On1Second(x => _alive = (int)x)
                .OnCompleted(
                x =>
                {
                    _alive = 0;
                    TimerEx.RemoveTimer(this);
                    // State is re-requested only when someone is listening; otherwise the data
                    // just stays expired.
                    if (Event.Count > 0)
                    {   //有使用者
                        CoroutineV2.StartCoroutine(
                            ((DepositData)global::Common.Data.PBDatas.UIDatas.UI(SID.MarketDepositController)).RequestProductState(IAPType, () =>
                            {
                                Event.DispatchCallback(DepositAliveType.ALIVE_UPDATE, null);
                            }));
                    }
                })
                .Start(0);
        }
        public bool IsAlive()
        {
            return _alive > 0;
        }

        /// <summary>
        /// Drops listeners, marks the data expired and empties the product list in place.
        /// </summary>
        public void clear()
        {
            Event.RemoveAllCallbacks();
            _alive = 0;

            if (IAPDataList != null)
            {
                IAPDataList.Clear();
            }
        }

        public System.Collections.IEnumerator Purchase(string productId, System.Action callback = null)
        {
            // The mask stays up through the purchase and the server post, and the callback runs
            // whether or not a transaction happened.
            MainControl.Instance.ShowLoadingMask();
            RequestTransaction request = new RequestTransaction(productId);

            yield return IAPManager.Purchase(request);
            // A null TransactionStruct means no completed transaction, so no receipt is sent.
            if (request.TransactionStruct != null)
            {
                //有真的儲值
                yield return CoroutineV2.StartCoroutine(SendProductResult(request.TransactionStruct.PlatformType, request.TransactionStruct.Receipt, productId));
            }
            else
            {
                DebugEx.Log("沒儲值回應");
            }

            MainControl.Instance.HideLoadingMask();

            if (callback != null)
                callback();
        }

        private System.Collections.IEnumerator SendProductResult(int type, Json receipt,string productId)
        {
            // Posts platform type and receipt; on status 0 the "get" items are granted and the
            // first one is shown in a reward panel.
            RID502Request req = new RID502Request(type,receipt);
            yield return Engine.Net.NetManager.Send(req);

            if (req.IsResultCorrect())
            {
                if (req.Status == 0)
                {
                    //收到結果
                    IResourceItem[] items = global::Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["get"]);
                    //確認噴射
                    CoroutineV2.StartCoroutine(SingleRewardPanel.addObject(items[0]));

                    // For packages, each "ns" key is a product ID string, converted with
                    // Convert.ToInt32, which throws on non-numeric text. Example: "ns": {"12": …}
                    // sets the amount of the product whose ID is 12.
                    if (req.Result.ContainsKey("ns") && IAPType == InAppPurchaseType.PACKAGE)
                    {
                        string[] ids = req.Result["ns"].Keys;
                        int id = 0;
                        for (int i = 0; i < ids.Count(); i++)
                        {
                            id = System.Convert.ToInt32(ids[i]);

                            for (int j = 0; j < IAPDataList.Count; j++)
                            {
                                if (IAPDataList[j].ID == id)
                                {
                                    IAPDataList[j].SetAmount(req.Result["ns"][ids[i]]);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    MainControl.ShowNetErrorMsg("儲值獲得道具失敗 status:" + req.Status + ", data:" + (string)req.Result);
                }
            }
            else
            {
                MainControl.ShowNetErrorMsg("收到rid502回傳資料: status:" + req.Status + ", data:" + (string)req.Result);
            }
        }
    }
}
