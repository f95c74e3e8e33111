namespace Assets.Alliance.Scripts.Enums
{
    /// <summary>
    /// 聯盟大類型: NONE and NotInAlliance name the same screen, IN and Alliance the other.
    /// </summary>
    public enum AllianceUIType
    {
        NONE = 0,
        IN = 1,
        NotInAlliance = NONE,
        Alliance = IN,
    }

    /// <summary>
    /// 聯盟主畫面狀態
    /// </summary>
    public enum InUIType
    {
        LOBBY = 1,
        SHRINE = 2,
        RANK = 3,
        BATTLE = 4,
        CHAT = 5,
    }

    /// <summary>
    /// 未加入聯盟畫面; starts at 1 (mode n lights ModeBtns[n - 1]).
    /// </summary>
    public enum NoneUIType
    {
        RECOMMAND = 1,
        INVITE = 2,
    }

    /// <summary>
    /// 聯盟排行畫面; starts at 1 (mode n lights ModeBtns[n - 1]).
    /// </summary>
    public enum RankUIType
    {
        RANK = 1,
        SEARCH = 2,
    }

    /// <summary>
    /// 排行類型, sent to the server by request 465; tab "Button n" is type n.
    /// </summary>
    public enum RankInType
    {
        ABILITY = 1,
        POINT = 2,
    }

    /// <summary>
    /// 聯盟列表列的用途
    /// </summary>
    public enum AllianceRowInfoUIType
    {
        RECOMMAND = 1,
        INVITE = 2,
        SEARCH = 3,
        RANK = 4,
        POINT = 5,
    }

    /// <summary>
    /// 聯盟列表取得方式, sent by request 452.
    /// </summary>
    public enum AllianceGetType
    {
        ALLIANCE_RECOMMEND = 1,
        ALLIANCE_SEARCH = 2,
    }

    /// <summary>
    /// 加入方式 (server "join"); its label is League string 260 + value.
    /// </summary>
    public enum AllianceAddType
    {
        ALL = 1,
    }

    /// <summary>
    /// 聯盟職位 (server "title"); a smaller value outranks a larger one, and League table row n
    /// holds the limits of position n.
    /// </summary>
    public enum PositionType
    {
        NONE = 0,
        CHAIRMAN = 1,
        VICE_CHAIRMAN = 2,
        LEADER = 9,
        MEMBER = 10,
    }

    /// <summary>
    /// 成員管理操作, sent by request 458: the position the member is given (0 expels).
    /// </summary>
    public enum OperationType
    {
        LAYOFF = 0,
        QUITE = 1,
        CHANGE_VICE_CHAIRMAN = 2,
        CHANGE_LEADER = 9,
        CHANGE_MEMBER = 10,
    }

    /// <summary>
    /// 聯盟神殿頁面
    /// </summary>
    public enum ShrineUIType
    {
        MAIN = 0,
        DONATE = 1,
        EXCHANGE = 2,
    }

    /// <summary>
    /// 聊天訊息來源 (message field [1]).
    /// </summary>
    public enum ChatDataType
    {
        USER = 0,
        ALLIANCE = 1,
    }

    /// <summary>
    /// 聊天列的顯示樣式
    /// </summary>
    public enum ChatMessageUIType
    {
        NEW_HINT = 0,
        CHAT_MESSAGE = 1,
        MY_MESSAGE = 2,
        ALLIANCE_MESSAGE = 3,
        BATTLE_MESSAGE = 4,
    }

    /// <summary>
    /// 聯盟事件訊息類型 (alliance message payload [0]).
    /// </summary>
    public enum AllianceChatEventType
    {
        ADD = 1,
        QUIT = 2,
        LAYOFF = 3,
        POSITION = 4,
        REMAIN = 5,
        BOARDCAST = 6,
    }
}
