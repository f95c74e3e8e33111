/*
 * Request 481 has no payload; its offline reply is the request id, 0 and the fixed nested array
 * [[17,[3,50]]].
 */
using Engine.Net;

public class RID481Request : BaseRequestV2
{
    public RID481Request() { }

    [JsonIgnore]
    public override int Rid
    {
        get { return 481; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        json[2] = Json.Parse("[[17,[3,50]]]");

        return json;
    }
}
