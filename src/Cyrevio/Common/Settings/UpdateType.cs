namespace Cyrevio.Common.Settings
{
    /// <summary>
    /// 獎勵請求方式 (RID 119): 0 only asks, Action claims.
    /// </summary>
    public static class UpdateType
    {
        public const int Action = 1;
    }
}
