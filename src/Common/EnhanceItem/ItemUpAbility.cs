namespace Common.EnhanceItem
{
    /// <summary>
    /// 強化道具提升的能力 (table AbilityId).
    /// </summary>
    public enum ItemUpAbility
    {
        HP = 1,
        DEF = 2,
        ATK = 3,
    }
}
