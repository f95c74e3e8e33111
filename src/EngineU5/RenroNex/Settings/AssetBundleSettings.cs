/*
 * Holds the platform-specific asset-bundle file suffixes and exposes the one in use, which is the
 * Android suffix.
 */
namespace EngineU5.RenroNex.Settings
{
    /// <summary>
    /// Asset Bundle 설정.
    /// </summary>
    public static class AssetBundleSettings
    {
        private const string AndroidExtension = ".android.unity3d";
        private const string IosExtension = ".ios.unity3d";

        public const string CurrentExtension = AndroidExtension;
    }
}
