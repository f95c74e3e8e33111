namespace Facebook.Unity {
  using System.Collections.Generic;
  using UnityEngine;

  /// <summary>
  /// Facebook Graph API result.
  /// </summary>
  public interface IGraphResult : IResult {
    /// <summary>
    /// Gets the result list.
    /// </summary>
    /// <value>The result list.</value>
    IList<object> ResultList { get; }

    /// <summary>
    /// Gets the texture.
    /// </summary>
    /// <value>The texture.</value>
    Texture2D Texture { get; }
  }
}
