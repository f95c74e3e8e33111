namespace Assets.Timeline
{
    /// <summary>
    /// 年表事件類型 (server event row [1]); its name is String 1806 + value.
    /// </summary>
    public enum TimelineEventType
    {
        /// <summary>全部 (no filter)</summary>
        NONE = -1,
        /// <summary>探索地圖</summary>
        DISCOVER = 0,
        /// <summary>征服地圖</summary>
        FINISH = 1,
        /// <summary>獲得拼圖提示</summary>
        NOTICE = 2,
        /// <summary>腳色相遇</summary>
        MEET = 3,
        /// <summary>整備結束</summary>
        BREAK = 4,
        /// <summary>天梯頒獎</summary>
        CROSS = 5,
        /// <summary>世紀大事</summary>
        CENTURY = 6,
        /// <summary>腳色覺醒</summary>
        AWAKE = 7,
        Century = CENTURY,
    }

    /// <summary>
    /// 季節; 1 to 4 are shown as String 1801 + value.
    /// </summary>
    public enum TimelineSeason
    {
        NONE = 0,
    }

    /// <summary>
    /// 年表書右頁; the value indexes TimelineBook.ObjRight.
    /// </summary>
    public enum TimelineBookRightPage
    {
        STRING,
        STORY,
        JIGSAW,
        CROSS,
        AD,
        AWAKE,
    }

    public interface ITimelineRightPage
    {
        void SetActive(bool active);

        void UpdateUI(TimelineEventItemInfo info);
    }
}
