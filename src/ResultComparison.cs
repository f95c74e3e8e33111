/// <summary>
/// 伺服器回傳狀態碼對照
/// </summary>
public static class ResultComparison
{
    /// <summary>
    /// RID 125 強化
    /// </summary>
    public enum RID125
    {
        /// <summary>強化等級錯誤</summary>
        EnhanceLevelError = 11,
        /// <summary>強化等級相同</summary>
        EnhanceLevelEqual = 12,
        /// <summary>消耗類型錯誤</summary>
        CostTypeError = 14,
    }
}
