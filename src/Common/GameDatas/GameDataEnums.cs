namespace Common.GameDatas
{
    /// <summary>
    /// 任務類型; DailyTask String n is the filter title of type n. Event tasks take their type
    /// from the ActTask table.
    /// </summary>
    public enum DailyTaskType
    {
        None = -1,
        ALL = 0,
        /// <summary>每日任務</summary>
        DAY = 1,
    }

    /// <summary>
    /// 任務狀態; lists sort by this value, claimable first.
    /// </summary>
    public enum DailyTaskStatus
    {
        /// <summary>可領取</summary>
        Receive = 0,
        /// <summary>進行中</summary>
        Ing = 1,
        /// <summary>已完成</summary>
        Clear = 2,
    }

    /// <summary>
    /// 每日任務事件
    /// </summary>
    public enum DailyTaskEvenType
    {
        Update_Flag,
    }

    /// <summary>
    /// 登入獎勵某日的狀態; LoginRewardItem.ItemBgs[value - 1] is its background.
    /// </summary>
    public enum LoginRewardStatus
    {
        /// <summary>已領取</summary>
        GOT = 3,
        /// <summary>漏掉的登入日</summary>
        MISSING = 1,
        /// <summary>還沒到</summary>
        NOT_YET = 2,
    }

    /// <summary>
    /// 登入獎勵畫面的顯示進度
    /// </summary>
    public enum LoginRewardPageType
    {
        NONE,
        WAIT_FOR_SHOW,
        FINISH,
    }

    /// <summary>
    /// 卡片數量文字 (PBSettingsV3.String ids).
    /// </summary>
    public enum IDIP
    {
        /// <summary>超出上限時的顏色格式</summary>
        CardNumFullColor = 1002,
        /// <summary>持有/上限</summary>
        HasCardNum = 1003,
        /// <summary>卡片數量</summary>
        CardNum = 1004,
    }
}
