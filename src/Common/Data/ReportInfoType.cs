namespace Common.Data
{
    /// <summary>
    /// 主介面上冒驚嘆號的系統 (UpdateData.InitialReporForMainSystem walks 1 through 5).
    /// </summary>
    public enum ReportInfoType
    {
        None = 0,
        EditTeam = 1,
        CardPack = 2,
        City = 3,
        Fight = 4,
        Alliance = 5,
    }
}
