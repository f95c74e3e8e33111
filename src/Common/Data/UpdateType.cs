namespace Common.Data
{
    /// <summary>
    /// 伺服器派送的更新事件 (values of the "event" entry of a reply).
    /// </summary>
    public enum UpdateType
    {
        /// <summary>地圖有更新</summary>
        MAP = 1,
        /// <summary>新章節開始</summary>
        OPEN_MIST = 2,
    }
}
