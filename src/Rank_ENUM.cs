/// <summary>
/// 對戰段位 (the server's rank level); GetLevelName shows its name.
/// </summary>
public enum Rank_ENUM
{
}
