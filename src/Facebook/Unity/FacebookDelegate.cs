namespace Facebook.Unity {
  /// <summary>
  /// Delegate that allows a game to respond to a Facebook API call.
  /// </summary>
  /// <typeparam name="T">The subclass type of IResult, should match the type of API that was called.</typeparam>
  public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
