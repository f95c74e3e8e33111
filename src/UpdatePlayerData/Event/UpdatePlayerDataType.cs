namespace UpdatePlayerData.Event
{
    /// <summary>
    /// 玩家卡片資料事件
    /// </summary>
    public enum UpdatePlayerDataType
    {
        /// <summary>點選防守英雄 (param: slot index)</summary>
        CLICK_DEFENSE_HERO,
        /// <summary>儲存隊伍</summary>
        SAVE_TEAM,
        /// <summary>更換隊伍編號</summary>
        UPDATE_TEAM_NUM,
    }
}
