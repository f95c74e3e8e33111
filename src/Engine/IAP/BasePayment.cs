/*
 * Defines the payment base class and the request and waiter objects that let a Unity coroutine
 * wait on asynchronous store callbacks. A caller creates a RequestProduct or RequestTransaction
 * and wraps it in WaitForGetProduct or WaitForPurchase, and the payment object stores the waiter.
 * The coroutine yields the waiter until ReceivedData or ReceivedFail clears its waiting flag. Only
 * one product query and one purchase may be pending at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Engine.IAP
{
    public abstract class BasePayment
    {
        protected WaitForGetProduct _waitForGetProduct;
        protected WaitForPurchase _waitForPurchase;
        protected bool _debug;

        protected BasePayment()
        {

        }

        /// <summary>
        /// Subclasses call this first, so _debug is set before they choose between the store and
        /// the Debug coroutines.
        /// </summary>
        public virtual void Initialize(bool debug)
        {
            _debug = debug;
        }

        public virtual bool IsSupportPayment()
        {
            return false;
        }

        #region GetProductList
        public virtual bool GetProductList(string[] productIds, WaitForGetProduct waitForGetProduct)
        {
            // A waiter whose MoveNext still returns true is pending, so the new request is refused
            // with false; a finished or absent waiter is replaced.
            if (_waitForGetProduct != null && _waitForGetProduct.MoveNext())
                return false;
            _waitForGetProduct = waitForGetProduct;
            return true;
        }

        /// <summary>
        /// 用來做 Debug 用，測試方便
        /// </summary>
        protected IEnumerator DebugGetProductList(string[] productIds)
        {
            // Each fake product reuses the requested id, so RequestProduct.Add accepts all of
            // them; the price label carries the index, so the third id gets 2.
            var products = new IAPProductStruct[productIds.Length];
            for (int i = 0; i < products.Length; i++)
                products[i] = new IAPProductStruct(productIds[i], "商品名稱", "商品描述", "(測試)NT$" + i);
            yield return new WaitForSeconds(0.5f);
            _waitForGetProduct.ReceivedData(products);
        }
        #endregion

        #region Purchase
        public virtual bool Purchase(string productId, WaitForPurchase waitForPurchase)
        {
            // Same one-pending-at-a-time rule as GetProductList, applied to purchases.
            if (_waitForPurchase != null && _waitForPurchase.MoveNext())
                return false;
            _waitForPurchase = waitForPurchase;
            return true;
        }

        /// <summary>
        /// 用來做 Debug 用，測試方便
        /// </summary>
        protected IEnumerator DebugPurchase(string productId)
        {
            // Uses a fixed transaction id with an empty receipt and signature.
            var transactionStruct = new IAPTransactionStruct(
                productId: productId, 
                transactionId: "123.321",
                receipt: string.Empty,
                signature: string.Empty);
            yield return new WaitForSeconds(0.5f);
            _waitForPurchase.ReceivedData(transactionStruct);
        }
        #endregion
    }

    public class RequestProduct
    {
        public string[] RequestProductIds;
        public IList<IAPProductStruct> ProductStruct;
        public RequestProduct(params string[] ids)
        {
            RequestProductIds = ids;
            ProductStruct = new List<IAPProductStruct>();
            Error = string.Empty;
        }

        public string Error { get; set; }
        /// <summary>
        /// Error starts empty and changes only through ReceivedFail or its setter, so a request
        /// that received data still counts as succeeded.
        /// </summary>
        public bool IsSucceed { get { return Error.ExIsNullOrEmpty(); } }

        public void Add(IAPProductStruct product)
        {
            // Linear search over the requested ids; a product that was not asked for is logged and
            // dropped, and a repeated response for the same id is added twice.
            for (int i = 0; i < RequestProductIds.Length; i++)
            {
                if (RequestProductIds[i].Equals(product.Id))
                {
                    ProductStruct.Add(product);
                    return;
                }
            }
            DebugEx.LogWarning("不是我要請求的商品名稱 [", product.Id, "]");
        }
    }

    public class WaitForGetProduct :
        IEnumerator
    {
        /// <summary>
        /// True from construction until the first ReceivedData or ReceivedFail; nothing sets it
        /// back to true.
        /// </summary>
        private bool waiting;
        public WaitForGetProduct(RequestProduct request)
        {
            Request = request;
            waiting = true;
        }
        public RequestProduct Request { get; private set; }

        public void ReceivedData(IAPProductStruct[] productStruct)
        {
            for (int i = 0; i < productStruct.Length; i++)
                Request.Add(productStruct[i]);
            waiting = false;
        }

        public void ReceivedFail(string error)
        {
            Request.Error = error;
            waiting = false;
        }

        public object Current { get { return null; } }

        /// <summary>
        /// Unity keeps the waiting coroutine suspended while this returns true; Current is always
        /// null, so each step yields nothing.
        /// </summary>
        public bool MoveNext() { return waiting; }

        /// <summary>
        /// Reset throws, so a waiter serves a single request only.
        /// </summary>
        public void Reset() { throw new System.NotSupportedException(); }
    }

    public class RequestTransaction
    {
        public string RequestTransactionId;
        public RequestTransaction(string id)
        {
            RequestTransactionId = id;
            TransactionStruct = null;
            Error = string.Empty;
        }

        public IAPTransactionStruct TransactionStruct { get; set; }
        public string Error { get; set; }
        public bool IsSucceed { get { return Error.ExIsNullOrEmpty(); } }

        public void SetTransaction(IAPTransactionStruct transactionStruct)
        {
            // A mismatched product id only causes a warning; the transaction is stored anyway.
            if (!RequestTransactionId.Equals(transactionStruct.ProductId))
                DebugEx.LogWarning("不是我要購買的商品 [", transactionStruct.ProductId, "]");
            TransactionStruct = transactionStruct;
        }
    }

    public class WaitForPurchase :
        IEnumerator
    {
        private bool waiting;
        public WaitForPurchase(RequestTransaction request)
        {
            Request = request;
            waiting = true;
        }
        public RequestTransaction Request { get; private set; }

        public void ReceivedData(IAPTransactionStruct transactionStruct)
        {
            Request.SetTransaction(transactionStruct);
            waiting = false;
        }

        public void ReceivedFail(string error)
        {
            Request.Error = error;
            waiting = false;
        }

        public object Current { get { return null; } }

        public bool MoveNext() { return waiting; }

        public void Reset() { throw new System.NotSupportedException(); }
    }
}
