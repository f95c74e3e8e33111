namespace Facebook.Unity {
  /// <summary>
  /// Http methods for the Graph API calls.
  /// </summary>
  /// <remarks>
  /// Only the common ones are included.
  /// </remarks>
  public enum HttpMethod {
    /// <summary>
    /// HTTP GET.
    /// </summary>
    GET,

    /// <summary>
    /// HTTP POST.
    /// </summary>
    POST,

    /// <summary>
    /// HTTP DELETE.
    /// </summary>
    DELETE
  }
}
