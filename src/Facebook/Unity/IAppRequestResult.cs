namespace Facebook.Unity {
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Delegate for call handling common IAppRequestResult attribute.
  /// </summary>
  public interface IAppRequestResult : IResult {
    /// <summary>
    /// Gets the request I.
    /// </summary>
    /// <value>The request I.</value>
    string RequestID { get; }

    /// <summary>
    /// Gets the recipients.
    /// </summary>
    /// <value>The to.</value>
    IEnumerable<string> To { get; }
  }
}
