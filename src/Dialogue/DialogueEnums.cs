namespace Dialogue
{
    /// <summary>
    /// 劇情觸發時機; the value is the Dialogue CheckList row id.
    /// </summary>
    public enum DialogueTriggerType
    {
        None = 0,
        /// <summary>進入主城</summary>
        EnterMainCastle = 1,
        /// <summary>抽卡</summary>
        DrawCard = 2,
        /// <summary>進入掠奪</summary>
        EnterRob = 3,
        /// <summary>編隊更換英雄</summary>
        TeamChangeHero = 4,
        /// <summary>編隊更換部隊</summary>
        TeamChangeArmy = 5,
        /// <summary>更換防守英雄</summary>
        DefenseChangeHero = 6,
    }

    /// <summary>
    /// 優先權 (DialogueSet Priority, CheckList column n); 1 is shown once only.
    /// </summary>
    public enum DialoguePriority
    {
        ONCE = 1,
        CONDITION = 2,
        NORMAL = 3,
    }

    /// <summary>
    /// 劇情事件
    /// </summary>
    public enum DialogueEventType
    {
    }
}

namespace Dialogue.ConditionCheck
{
    /// <summary>
    /// 劇情條件; the value is the Dialogue DialogueSet row id and a CheckList check id.
    /// </summary>
    public enum DialogueConditionType
    {
        None = 0,

        DrawCard_Single_4Star = 101,
        DrawCard_Ten_4Star = 102,
        DrawCard_Single_5Star = 103,
        DrawCard_Ten_5Star = 104,

        MainMap_Activity = 201,
        MainMap_Gretting = 202,
        MainMap_DailyTask = 203,
        MainMap_MailBox = 204,
        MainMap_Robbed = 205,

        Castle_BarActivity = 301,
        Castle_Friend = 302,
        Castle_OfficeFull = 303,
        Castle_Resource = 304,
        Castle_LoginReward = 305,

        Team_ChangeHero = 401,
        Team_ChangeArmy = 402,
        Team_ChangeDefenseHero = 403,

        Rob_Enter = 501,
        Rob_PointFull = 502,
        Rob_KillBack = 503,
    }
}
