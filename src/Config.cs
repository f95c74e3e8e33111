using System;
using Engine.Configs;

/// <summary>
/// Client settings. Two of them come from the environment: GAME_NET_MODE (Offline or Online,
/// default Offline) and GAME_HOST (the host every server address points at, default this
/// machine).
/// </summary>
public static class Config
{
    public const int GameFps = 30;

    /// <summary>
    /// SleepTimeout.NeverSleep: the screen stays on while the game runs.
    /// </summary>
    public const int SleepTimeOut = -1;

    public const int DataStorageSize = 50;

    public const int TextureStorageSize = 100;

    public const string Version = "1.0.0";

    public const string DefaultTitleStr = "提示";

    public const string DefaultEnterStr = "確定";

    public const string DefaultCancelStr = "取消";

#if UNITY_ANDROID
    public const GamePlatform Platform = GamePlatform.Google;
#elif UNITY_IOS
    public const GamePlatform Platform = GamePlatform.Apple;
#else
    public const GamePlatform Platform = GamePlatform.Unknown;
#endif

    public static readonly NetModeType NetMode = ReadNetMode();

    /// <summary>
    /// Host name or IP that LoginController's server, long-polling and chat addresses use in place
    /// of the hosts written there; the patch files are then read from the local _Web_ folder.
    /// Always set, so no run reaches a host named in the code.
    /// </summary>
    public static readonly string HostOverride = ReadSetting("GAME_HOST", "127.0.0.1");

    private static NetModeType ReadNetMode()
    {
        NetModeType mode;
        return Enum.TryParse(ReadSetting("GAME_NET_MODE", "Offline"), true, out mode) ? mode : NetModeType.Offline;
    }

    private static string ReadSetting(string name, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }
}
