namespace Engine.Net
{
    /// <summary>
    /// Kind of a NetConnectEvent.
    /// </summary>
    public enum NetConnectType
    {
        /// <summary>
        /// Logged in: the session is set.
        /// </summary>
        CONNECT,

        /// <summary>
        /// Logged out: the session is dropped.
        /// </summary>
        DISCONNECT,
    }
}
