namespace Engine.AudioV2
{
    /// <summary>
    /// Starts at 1, so a zero default is not a valid kind.
    /// </summary>
    public enum AudioKind
    {
        /// <summary>
        /// 효과음.
        /// </summary>
        Sound = 1,

        /// <summary>
        /// 배경음.
        /// </summary>
        Music = 2,
    }
}
