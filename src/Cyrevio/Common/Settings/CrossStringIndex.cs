namespace Cyrevio.Common.Settings
{
    /// <summary>
    /// 戰神賽文字表 (PBSettingsV3.Cross.String) 的固定索引. RankRewardWeekWinHead and RpStatusWin
    /// start runs of three: + CrossRankRewardType and + CrossRpStatus.
    /// </summary>
    public enum CrossStringIndex
    {
        TeamUiTitle = 26,
        Level = 31,
        RpStatusWin = 41,
        Past = 44,
        Endhint = 56,
        RankRewardWeekWinHead = 69,
        ChangeClickw = 72,
        ChangeClick = 73,
    }
}
