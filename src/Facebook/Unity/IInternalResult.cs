/*
 * Internal result contract that adds a callback id to IResult.
 */
namespace Facebook.Unity {
  internal interface IInternalResult : IResult { 
    string CallbackId { get; } 
  }
}
