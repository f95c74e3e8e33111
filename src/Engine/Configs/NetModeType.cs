namespace Engine.Configs
{
    /// <summary>
    /// How the client reaches the game server. NetManager maps Offline to NetMode.Debug (every
    /// request answered locally by its GetDebugData) and Online to NetMode.Version2.
    /// </summary>
    public enum NetModeType
    {
        Offline,
        Online,
    }
}
