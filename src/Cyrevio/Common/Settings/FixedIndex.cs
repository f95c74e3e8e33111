namespace Cyrevio.Common.Settings
{
    /// <summary>
    /// 固定值表 (PBSettingsV3.Fixed) 的戰神賽索引.
    /// </summary>
    public static class FixedIndex
    {
        /// <summary>戰報保留筆數</summary>
        public const int MaxCrossBRLen = 2406;

        /// <summary>戰報輪播間隔秒數</summary>
        public const int BReportTimer = 2407;

        /// <summary>輪播最新戰報筆數</summary>
        public const int MaxBRLenNew = 2408;
    }
}
