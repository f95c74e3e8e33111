namespace Facebook.Unity {
  /// <summary>
  /// Delegate that allows a game to respond to a Facebook init call.
  /// </summary>
  public delegate void InitDelegate();
}
