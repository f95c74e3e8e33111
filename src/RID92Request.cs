using Engine.Net;

/// <summary>
/// 杂货店购买
/// </summary>
public class RID92Request : BaseRequestV2
{
    public enum ResultType
    {
        SUCCESS = 0,
        LOCK = 11,
        NO_RESOURCE = 12,
    }

    /// <summary>
    /// Request 92 sends one item id as a bare value.
    /// </summary>
    public RID92Request(int id)
        : base()
    {
        SingleValue = (Json)id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 92; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        // The reply has only the Rid and the zero at indexes 0 and 1, with nothing at index 2.
        return result;
    }
}
