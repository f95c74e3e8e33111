/*
 * Request 998 takes no argument; its debug reply keeps the usual [998, 0, ...] shape, with the
 * third slot being whatever Json.Parse makes of a fixed literal.
 */
using Engine.Net;
public class RID998Request : BaseRequestV2
{
    public RID998Request()
        : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 998; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        result[2] = Json.Parse("ABCDEFG");
        return result;
    }
}
