namespace Engine.IAP
{
    /// <summary>
    /// 購買完成的交易資訊. The server checks Receipt: [purchase data, signature].
    /// </summary>
    public class IAPTransactionStruct
    {
        public IAPTransactionStruct(string productId, string transactionId, string receipt, string signature)
        {
            ProductId = productId;
            TransactionId = transactionId;
            Signature = signature;
            Receipt = new Json();
            Receipt.IsArray = true;
            Receipt[0] = receipt;
            Receipt[1] = signature;
        }

        public string ProductId { get; private set; }
        public string TransactionId { get; private set; }
        public string Signature { get; private set; }
        public Json Receipt { get; private set; }

        /// <summary>
        /// 付款平台: the only payment in this build is Google's.
        /// </summary>
        public int PlatformType
        {
            get { return (int)GamePlatform.Google; }
        }
    }
}
