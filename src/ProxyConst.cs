/// <summary>
/// 排行資料欄位名稱
/// </summary>
public static class ProxyConst
{
    public const string RANKING = "ranking";
    public const string USER_NAME = "user_name";
    public const string BFC_POINT = "bfc_point";
}
