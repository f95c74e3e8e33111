namespace Facebook.Unity {
    /// <summary>
    /// Allows the developer to specify the OG action type
    /// </summary>
  public enum OGActionType {
    /// <summary>
    /// Values follow declaration order; SEND is zero and therefore the default.
    /// </summary>
    SEND,
    ASKFOR,
    TURN
  }
}
