namespace Common.Players
{
    /// <summary>
    /// 兵種與主將的契合: attribute match counts 2, sep match 1 (PlayerNewArmy.GetMatchScoreWithHero).
    /// </summary>
    public enum HeroArmyMatchType
    {
        None = 0,
        Sep = 1,
        Attribute = 2,
        All = 3,
    }
}
