/*
 * Request 472 has no payload; its offline reply is the request id, 0 and the fixed array [11].
 */
using Engine.Net;

public class RID472Request : BaseRequestV2
{
    public RID472Request() { }

    [JsonIgnore]
    public override int Rid
    {
        get { return 472; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        json[2] = Json.Parse("[11]");

        return json;
    }
}
