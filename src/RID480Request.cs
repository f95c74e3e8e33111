/*
 * Request 480 has no payload; its offline reply is the request id, 0 and the fixed array
 * [6,15,1000].
 */
using Engine.Net;

public class RID480Request : BaseRequestV2
{
    public RID480Request() { }

    [JsonIgnore]
    public override int Rid
    {
        get { return 480; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        json[2] = Json.Parse("[6,15,1000]");

        return json;
    }
}
