/*
 * Holds one product's id, name, description and price text as the store returned them, all set
 * once by the constructor and read-only outside it; the price stays display text and is never
 * parsed as a number.
 */
namespace Engine.IAP
{
    /// <summary>
    /// 商店回傳的商品資訊
    /// </summary>
    public class IAPProductStruct
    {
        public IAPProductStruct(string id, string name, string description, string price)
        {
            Id = id;
            Name = name;
            Description = description;
            Price = price;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// 商店顯示的價格文字
        /// </summary>
        public string Price { get; private set; }
    }
}
