/*
 * Request 81 takes no argument; its debug reply is [81, 0, {1011: 1}], an object parsed from one
 * literal.
 */
using Engine.Net;
public class RID81Request : BaseRequestV2
{
    public RID81Request()
        : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 81; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        result[2] = Json.Parse("{1011:1}");
        return result;
    }
}
