/*
 * Implements BasePayment on Android with the Prime31 Google In-App Billing plugin. Initialize
 * subscribes to the plugin's static events and starts billing; billingSupportedEvent then marks
 * payments as available. GetProductList and Purchase pass through BasePayment's
 * one-pending-request check, then either query the store or, in debug mode, run fake coroutines.
 * Plugin events complete the pending WaitForGetProduct or WaitForPurchase, and each owned or
 * just-bought product is consumed so it can be bought again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

namespace Engine.IAP.Android
{
    public class AndroidIABPayment :
        BasePayment
    {
        #region Methods
        /// <summary>
        /// Static, so it is shared by all instances; it becomes true only when the plugin raises
        /// billingSupportedEvent.
        /// </summary>
        private static bool _isInitial = false;

        public AndroidIABPayment()
        {

        }

        public override void Initialize(bool debug)
        {
            base.Initialize(debug);
            // Reset before init, so IsSupportPayment reports false until the plugin confirms
            // billing support.
            _isInitial = false;

            //  監聽Google In-App Billing (Prime31) 的事件
            GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

            // 初始化
            GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        }

        public override bool IsSupportPayment()
        {
            return _isInitial;
        }

        #region GetProductList
        public override bool GetProductList(string[] productIds, WaitForGetProduct waitForGetProduct)
        {
            if (base.GetProductList(productIds, waitForGetProduct))
            {
                for (int i = 0; i < productIds.Length; i++)
                    DebugEx.Log("[", productIds[i], "]");
                // Debug mode skips the store and completes the waiter with made-up products after
                // half a second.
                if (_debug)
                    CoroutineV2.StartCoroutine(DebugGetProductList(productIds));
                else
                    GoogleIAB.queryInventory(productIds);
                return true;
            }
            return false;
        }

        private void billingSupportedEvent()
        {
            DebugEx.Log("billingSupportedEvent");
            _isInitial = true;
        }

        private void billingNotSupportedEvent(string error)
        {
            DebugEx.Log("billingNotSupportedEvent: " + error);
            _isInitial = false;
        }

        private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            DebugEx.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
            Utils.logObject(purchases);
            Utils.logObject(skus);

            // Only SKUs returned by the store become products, and WaitForGetProduct then keeps
            // just those whose id was requested.
            var products = new IAPProductStruct[skus.Count];
            for (int i = 0; i < products.Length; i++)
                products[i] = new IAPProductStruct(skus[i].productId, skus[i].title, skus[i].description, skus[i].price);
            _waitForGetProduct.ReceivedData(products);

            //  將購買的虛擬貨幣消除,  讓他下次可以繼續可以購買
            for (int i = 0; i < purchases.Count; i++)
                GoogleIAB.consumeProduct(purchases[i].productId);
        }

        private void queryInventoryFailedEvent(string error)
        {
            DebugEx.Log("queryInventoryFailedEvent: " + error);
            // Completes the pending product request with the error text, which sets its Error and
            // ends the wait.
            _waitForGetProduct.ReceivedFail(error);
        }
        #endregion

        #region Purchase
        public override bool Purchase(string productId, WaitForPurchase waitForPurchase)
        {
            if (base.Purchase(productId, waitForPurchase))
            {
                DebugEx.Log(productId);
                if (_debug)
                    CoroutineV2.StartCoroutine(DebugPurchase(productId));
                else
                    GoogleIAB.purchaseProduct(productId);
                return true;
            }
            return false;
        }

        private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
        {
            DebugEx.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        }

        private void purchaseSucceededEvent(GooglePurchase purchase)
        {
            DebugEx.Log("purchaseSucceededEvent: " + purchase.ToString());
            // Maps the Google order id to the transaction id and the purchase's original JSON to
            // the receipt, and passes the signature along.
            var transactionStruct = new IAPTransactionStruct(
                productId: purchase.productId, 
                transactionId: purchase.orderId,
                receipt: purchase.originalJson,
                signature: purchase.signature);
            // The waiter is completed before the consume call, so the caller receives the purchase
            // whatever the later consume result is.
            _waitForPurchase.ReceivedData(transactionStruct);

            //  將購買的虛擬貨幣消除,  讓他下次可以繼續可以購買
            GoogleIAB.consumeProduct(purchase.productId);
        }

        private void purchaseFailedEvent(string error, int response)
        {
            DebugEx.Log("purchaseFailedEvent: " + error + ", response: " + response);
            // The numeric response code is only logged; the waiter receives the error text alone.
            _waitForPurchase.ReceivedFail(error);
        }
        #endregion

        #region Consume
        /// <summary>
        /// Consume results are only logged and do not touch any waiter.
        /// </summary>
        private void consumePurchaseSucceededEvent(GooglePurchase purchase)
        {
            DebugEx.Log("consumePurchaseSucceededEvent: " + purchase);
        }

        private void consumePurchaseFailedEvent(string error)
        {
            DebugEx.Log("consumePurchaseFailedEvent: " + error);
        }
        #endregion

        #endregion
    }
}
