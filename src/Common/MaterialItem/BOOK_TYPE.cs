namespace Common.MaterialItem
{
    /// <summary>
    /// 書本類型 (Books table Type).
    /// </summary>
    public enum BOOK_TYPE
    {
        /// <summary>英雄書</summary>
        HERO = 1,
    }
}
