/// <summary>
/// Reply status of a request: 0 is success.
/// </summary>
public enum RESULT
{
    SUCCEED = 0,
}
