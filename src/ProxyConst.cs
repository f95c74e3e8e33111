/// <summary>
/// 排行資料欄位位置: a rank row is the array [ranking, user name, points].
/// </summary>
public static class ProxyConst
{
    public const int RANKING = 0;
    public const int USER_NAME = 1;
    public const int BFC_POINT = 2;
}
