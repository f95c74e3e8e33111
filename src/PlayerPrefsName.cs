/// <summary>
/// Collects fixed key names for account, platform, server and on/off settings as shared static
/// strings, so every user of a key spells it the same way.
/// </summary>
public class PlayerPrefsName
{
    public static readonly string Account = "Account";
    public static readonly string Password = "Password";
    public static readonly string Platform = "Platform";
	public static readonly string Server = "Server";
    public static readonly string MusicOn = "MusicOn";
    public static readonly string SoundOn = "SoundOn";
    public static readonly string StaminaOn = "StaminaOn";
    public static readonly string SpringOn = "SpringOn";
    public static readonly string BattlePassOn = "BattlePassOn";
}
