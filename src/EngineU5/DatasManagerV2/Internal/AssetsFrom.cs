namespace EngineU5.DatasManagerV2.Internal
{
    /// <summary>
    /// AssetBundle is zero, so it is the default source.
    /// </summary>
    public enum AssetsFrom
    {
        /// <summary>
        /// Asset Bundle.
        /// </summary>
        AssetBundle,

        /// <summary>
        /// Resources.
        /// </summary>
        Resources,
    }
}
