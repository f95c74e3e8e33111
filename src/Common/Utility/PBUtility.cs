namespace Common.Utility
{
    public static class PBUtility
    {
        /// <summary>
        /// The display name of a PVP rank, which is the rank's own name.
        /// </summary>
        public static string GetLevelName(Rank_ENUM level)
        {
            return level.ToString();
        }
    }
}
