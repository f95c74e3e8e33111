namespace Facebook.Unity {
  /// <summary>
  /// Different modes for specifying ShareDialog.
  /// </summary>
  public enum ShareDialogMode {
    /// <summary>
    /// Decide automatic on what to use
    /// </summary>
    AUTOMATIC,

    /// <summary>
    /// Native dialog
    /// </summary>
    NATIVE,

    /// <summary>
    /// Web dialog
    /// </summary>
    WEB,

    /// <summary>
    /// Feed dialog
    /// </summary>
    FEED
  }
}
