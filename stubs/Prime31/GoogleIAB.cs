// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo, Utils).
// There is no store here: every purchase ends unpaid unless a test has marked its SKU paid with GoogleIAB.StandInMarkPaid.
// Results arrive through GoogleIABManager's events on the next frame, as the store's answers would.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;
        public string orderId;
        public string purchaseToken;
        public string originalJson;
        public string signature;

        public override string ToString()
        {
            return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, purchaseToken: {2}, originalJson: {3}, signature: {4}",
                productId, orderId, purchaseToken, originalJson, signature);
        }
    }

    public class GoogleSkuInfo
    {
        public string productId;
        public string title;
        public string description;
        public string price;

        public override string ToString()
        {
            return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}, description: {2}, price: {3}", productId, title, description, price);
        }
    }

    public static class GoogleIAB
    {
        // Google Play billing response codes.
        private const int UserCanceled = 1;
        private const int ItemNotOwned = 8;

        private static readonly HashSet<string> _paid = new HashSet<string>();
        private static readonly Dictionary<string, GooglePurchase> _owned = new Dictionary<string, GooglePurchase>();
        private static int _orders;

        /// <summary>
        /// Only tests call this: the next purchaseProduct of the SKU succeeds instead of ending unpaid.
        /// </summary>
        public static void StandInMarkPaid(string sku)
        {
            _paid.Add(sku);
        }

        // A reset of the player starts a new process: no purchases, no marks, no listeners.
        internal static void Forget()
        {
            _paid.Clear();
            _owned.Clear();
            _orders = 0;
            GoogleIABManager.Forget();
        }

        /// <summary>
        /// The public key is ignored and billing is always reported as supported, so
        /// billingNotSupportedEvent is never raised here, unlike the real plug-in, which binds to
        /// the Google Play billing service and can report that billing is unsupported.
        /// </summary>
        public static void init(string publicKey)
        {
            GoogleIABManager.Post(() => GoogleIABManager.OnBillingSupported());
        }

        public static void queryInventory(string[] skus)
        {
            var purchases = new List<GooglePurchase>(_owned.Values);
            var infos = new List<GoogleSkuInfo>();
            foreach (var sku in skus)
            {
                // The SKU details carry no store data: the title is the SKU itself and the
                // description and price are empty, where the real query returns the product
                // listing from Google Play. queryInventoryFailedEvent is never raised here.
                infos.Add(new GoogleSkuInfo { productId = sku, title = sku, description = string.Empty, price = string.Empty });
            }
            GoogleIABManager.Post(() => GoogleIABManager.OnQueryInventorySucceeded(purchases, infos));
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (!_paid.Remove(sku))
            {
                GoogleIABManager.Post(() => GoogleIABManager.OnPurchaseFailed("User canceled: the purchase was not paid", UserCanceled));
                return;
            }
            _orders++;
            var purchase = new GooglePurchase
            {
                productId = sku,
                orderId = "order-" + _orders,
                purchaseToken = "token-" + _orders,
                signature = "unsigned",
            };
            // The signature is the fixed text "unsigned" rather than one signed by Google Play,
            // and originalJson carries only these four fields.
            purchase.originalJson = string.Format("{{\"orderId\":\"{0}\",\"productId\":\"{1}\",\"purchaseToken\":\"{2}\",\"developerPayload\":\"{3}\"}}",
                purchase.orderId, purchase.productId, purchase.purchaseToken, developerPayload);
            _owned[sku] = purchase;
            GoogleIABManager.Post(() =>
            {
                GoogleIABManager.OnPurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
                GoogleIABManager.OnPurchaseSucceeded(purchase);
            });
        }

        public static void consumeProduct(string sku)
        {
            GooglePurchase purchase;
            if (_owned.TryGetValue(sku, out purchase))
            {
                _owned.Remove(sku);
                GoogleIABManager.Post(() => GoogleIABManager.OnConsumePurchaseSucceeded(purchase));
            }
            else
            {
                GoogleIABManager.Post(() => GoogleIABManager.OnConsumePurchaseFailed("Item not owned: " + sku + " (response: " + ItemNotOwned + ")"));
            }
        }
    }

    /// <summary>
    /// Hidden object that hands the store's answers to the game's listeners on the next frame.
    /// </summary>
    public class GoogleIABManager : MonoBehaviour
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        private static GoogleIABManager _instance;

        internal static void Post(Action answer)
        {
            if (_instance == null)
            {
                var go = new GameObject("GoogleIABManager");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<GoogleIABManager>();
            }
            _instance.StartCoroutine(NextFrame(answer));
        }

        private static IEnumerator NextFrame(Action answer)
        {
            yield return null;
            answer();
        }

        internal static void Forget()
        {
            billingSupportedEvent = null;
            billingNotSupportedEvent = null;
            queryInventorySucceededEvent = null;
            queryInventoryFailedEvent = null;
            purchaseCompleteAwaitingVerificationEvent = null;
            purchaseSucceededEvent = null;
            purchaseFailedEvent = null;
            consumePurchaseSucceededEvent = null;
            consumePurchaseFailedEvent = null;
            _instance = null;
        }

        internal static void OnBillingSupported() => billingSupportedEvent?.Invoke();

        internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) => queryInventorySucceededEvent?.Invoke(purchases, skus);

        internal static void OnPurchaseCompleteAwaitingVerification(string purchaseData, string signature) => purchaseCompleteAwaitingVerificationEvent?.Invoke(purchaseData, signature);

        internal static void OnPurchaseSucceeded(GooglePurchase purchase) => purchaseSucceededEvent?.Invoke(purchase);

        internal static void OnPurchaseFailed(string error, int response) => purchaseFailedEvent?.Invoke(error, response);

        internal static void OnConsumePurchaseSucceeded(GooglePurchase purchase) => consumePurchaseSucceededEvent?.Invoke(purchase);

        internal static void OnConsumePurchaseFailed(string error) => consumePurchaseFailedEvent?.Invoke(error);
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            var items = obj as IEnumerable;
            if (items == null || obj is string)
            {
                Debug.Log(obj);
                return;
            }
            var parts = new List<string>();
            foreach (var item in items)
            {
                parts.Add(item == null ? "null" : item.ToString());
            }
            Debug.Log("[" + string.Join(", ", parts) + "]");
        }
    }
}
