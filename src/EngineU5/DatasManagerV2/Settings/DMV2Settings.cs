/*
 * Holds compile-time constants for the download and asset code: file extensions, the path of the
 * version file, the download limit, the timeout and retry limits, and path prefixes. As const
 * values, they are built into the code that reads them.
 */
namespace EngineU5.DatasManagerV2.Settings
{
	public class DMV2Settings
	{
		public const string AssetBundleExtension = "unity3d";
		public const string AssetBundleVersionFileName = "textures/version.txt";
		public const string PlatformExtension = "android";
		/// <summary>
		/// Number of unfinished downloads WWWMgr allows before new ones wait.
		/// </summary>
		public const int WWWMaxDownload = 8;
		/// <summary>
		/// Seconds without progress before WWWEx restarts a download.
		/// </summary>
		public const int WWWTimeout = 10;
		/// <summary>
		/// Restarts allowed after the first attempt.
		/// </summary>
		public const int WWWMaxRetry = 3;
		public const string TexturePath = "textures/";
		public const string WebPath = "_Web_/";
		public const string AssetsWebPath = "Assets/_Web_/";
		public const string AssetsWebTexturePath = "Assets/_Web_/textures/";
	}
}
