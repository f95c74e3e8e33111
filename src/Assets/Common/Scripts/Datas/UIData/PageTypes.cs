namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 辦公室頁面: the turntable is the first page, the mall opens from it.
    /// </summary>
    public enum TurntablePageType
    {
        TURNTABLE = 0,
        MALL = 1,
    }

    /// <summary>
    /// 商城頁面; tab "Button n" opens page n.
    /// </summary>
    public enum MarketPageType
    {
        Promotion = 1,
        General = 2,
    }

    /// <summary>
    /// 英雄兌換頁面; tab "Button n" opens page n. Pages 1 to 3 hold the heroes of 3 to 5 stars.
    /// </summary>
    public enum ExchangePageType
    {
        THREE = 1,
        FOUR = 2,
        FIVE = 3,
        OTHER = 4,
    }

    /// <summary>
    /// 儲值資料事件
    /// </summary>
    public enum DepositAliveType
    {
        ALIVE_UPDATE,
    }

    /// <summary>
    /// 收藏頁面
    /// </summary>
    public enum CollectionPageType
    {
    }
}
