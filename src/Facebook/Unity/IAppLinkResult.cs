namespace Facebook.Unity {
  using System.Collections.Generic;

    /// <summary>
    /// App link result.
    /// </summary>
    public interface IAppLinkResult : IResult{
    /// <summary>
    /// Gets the url.
    /// </summary>
    /// <value>The URL.</value>
    string Url { get; }

    /// <summary>
    /// Gets the target URL.
    /// </summary>
    /// <value>The target URL.</value>
    string TargetUrl { get; }

    /// <summary>
    /// Gets the reference to the object that initiated the link.
    /// </summary>
    /// <value>The ref.</value>
    string Ref { get; }

    /// <summary>
    /// Gets extra context data that was passed by link initiator.
    /// </summary>
    IDictionary<string, object> Extras { get; }
  }
}
