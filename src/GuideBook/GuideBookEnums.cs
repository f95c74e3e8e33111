namespace GuideBook
{
    /// <summary>
    /// 說明書主分頁; page n is tab MainPageTabBtn[n - 1].
    /// </summary>
    public enum MainPageType
    {
        NONE = 0,
        BATTLE = 1,
        EDIT_TEAM = 2,
        CITY = 3,
        WORLD = 4,
        FIGHT = 5,
        ALLIANCE = 6,
    }

    /// <summary>
    /// 說明書子分頁; the value is the GuideBook BookImg / OperatingImg row id.
    /// </summary>
    public enum SubPageType
    {
        None = 0,

        Battle_Competitor = 1,
        Battle_Self = 2,
        Battle_Skill = 3,

        EditTeam = 4,
        Enhance = 5,
        Grant = 6,
        Evolution = 7,
        Awake = 8,
        Tech = 9,
        BigCard = 10,

        Office = 11,
        HeroExchange = 12,
        TimeLine = 13,

        Area = 14,
        JigsawType = 15,

        Citadel = 16,
        Cross = 17,

        Alliance = 18,
        AllianceShrine = 19,

        /// <summary>操作說明 only</summary>
        City = 20,
        Rob = 21,
        Tide = 22,
        Battle_Method = 23,
    }

    /// <summary>
    /// 說明書物件的顯示方式
    /// </summary>
    public enum ItemGameObjectType
    {
        ICON,
        BIG_CARD,
        SMALL_CARD,
    }
}
