namespace Facebook.Unity {
    /// <summary>
    /// Share result.
    /// </summary>
    public interface IShareResult : IResult {
    /// <summary>
    /// Gets the post ID.
    /// </summary>
    string PostId { get; }
  }
}
