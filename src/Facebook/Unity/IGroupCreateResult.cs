namespace Facebook.Unity {
  /// <summary>
  /// For sharing contents with the Facebook app.
  /// </summary>
  public interface IGroupCreateResult : IResult{
    /// <summary>
    /// Gets the group ID.
    /// </summary>
    string GroupId { get; }
  }
}
