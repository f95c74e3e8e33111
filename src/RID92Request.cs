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
        // The reply holds the bought buff: buff 4 at level 1 with 1800 s left.
        Json data = Json.Parse("[[32,[4,1,1800]]]");
        result[2] = data;
        return result;
    }
}
