namespace Facebook.Unity {
  /// <summary>
  /// Platform types that the Unity SDK integrates with.
  /// </summary>
  public enum FacebookUnityPlatform
  {
    /// <summary>
    /// Unity Editor Environment.
    /// </summary>
    Unknown,

    /// <summary>
    /// Android OS.
    /// </summary>
    Android,

    /// <summary>
    /// Apple IOS.
    /// </summary>
    IOS,

    /// <summary>
    /// WebGL build.
    /// </summary>
    WebGL,

    /// <summary>
    /// Web Player build.
    /// </summary>
    WebPlayer,
  }
}
