namespace Facebook.Unity {
  using System.Collections.Generic;

  /// <summary>
  /// A result for a Facebook API call.
  /// </summary>
    public interface IResult {
    /// <summary>
    /// Gets the error, if any, for the result.
    /// </summary>
    /// <value>The error.</value>
    string Error { get; }

    /// <summary>
    /// Gets a value indicating whether this <see cref="Facebook.Unity.IResult"/> was cancelled.
    /// </summary>
    /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
    bool Cancelled { get; }

    /// <summary>
    /// Gets the result data as a dictionary.
    /// </summary>
    /// <value>The result dictionary.</value>
    IDictionary<string, object> ResultDictionary { get; }

    /// <summary>
    /// Gets the result data as a raw string.
    /// </summary>
    /// <value>The raw result.</value>
    string RawResult { get; }
  }
}
