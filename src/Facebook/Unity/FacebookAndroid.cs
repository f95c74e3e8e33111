namespace Facebook.Unity {
  /// <summary>
  /// Delegate that allows a game to respond to hide unity event
  /// </summary>
  public delegate void HideUnityDelegate(bool isUnityShown);
}
