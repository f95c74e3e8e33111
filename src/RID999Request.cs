using Engine.Net;

/// <summary>
/// Request 999, the GM tool panel's call; ToolPanel reads only the reply's status.
/// </summary>
public class RID999Request : BaseRequestV2
{
    public RID999Request()
        : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 999; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        result[2] = (Json)0;
        return result;
    }
}
