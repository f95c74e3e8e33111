using UnityEngine;

namespace Engine.IAP
{
    public class IAPManager
    {
        private static BasePayment _basePayment;

        public IAPManager()
        {

        }

        public static void Initialize(bool debug = false)
        {
#if UNITY_ANDROID
            _basePayment = new Android.AndroidIABPayment();  
#elif UNITY_IPHONE
            
#else
#endif
            _basePayment.Initialize(debug);
        }

        public static Coroutine GetProductList(RequestProduct request)
        {
            var getProductWait = new WaitForGetProduct(request);
            if (_basePayment.GetProductList(request.RequestProductIds, getProductWait))
                return CoroutineV2.StartCoroutine(getProductWait);
            return null;
        }

        public static Coroutine Purchase(RequestTransaction request)
        {
            var purchaseWait = new WaitForPurchase(request);
            if (_basePayment.Purchase(request.RequestTransactionId, purchaseWait))
                return CoroutineV2.StartCoroutine(purchaseWait);
            return null;
        }
    }
}
