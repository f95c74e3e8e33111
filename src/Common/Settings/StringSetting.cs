namespace Common.Settings
{
    /// <summary>
    /// 文字表 (PBSettingsV3.String) 中玩家設定用的索引.
    /// </summary>
    public enum StringSetting
    {
        /// <summary>請輸入新名稱</summary>
        RE_NAME_MSG = 16005,
        /// <summary>元寶不足</summary>
        NO_MONEY = 16006,
        /// <summary>名稱規則不符</summary>
        NAME_RULE_MSG = 16007,
        /// <summary>與原名稱相同</summary>
        SAME_NAME_ERROR_MSG = 16010,
        /// <summary>首次改名確認</summary>
        REALLY_FIRST_RE_NAME_MSG = 16011,
        /// <summary>改名確認</summary>
        REALLY_RE_NAME_MSG = 16012,
        /// <summary>改名成功</summary>
        RE_NAME_SUCCESSFUL = 16013,
        /// <summary>改名失敗</summary>
        NAME_SET_FAIL = 16014,
        /// <summary>名稱重複</summary>
        NAME_REPEAT = 16018,
        /// <summary>名稱已被使用</summary>
        NAME_USED = 16026,
        /// <summary>名稱不可為空</summary>
        NAME_IS_NULL = 16027,
        /// <summary>已邀請人數</summary>
        INVTE_FRIEND_INVITE_COUNT = 16030,
        /// <summary>已綁定 Facebook</summary>
        MsgBindedFB = 16031,
        /// <summary>綁定</summary>
        MsgBind = 16032,
        /// <summary>離開遊戲確認</summary>
        LeaveMsg = 16033,
    }

    /// <summary>
    /// 固定值表 (PBSettingsV3.Fixed) 中玩家設定用的索引.
    /// </summary>
    public enum FixedSetting
    {
        /// <summary>改名花費</summary>
        ResetNickNameCost = 128,
    }
}
