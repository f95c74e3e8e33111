/*
 * Request 457 carries no payload; its offline reply is the request id, 0 and an empty array.
 */
using Engine.Net;

public class RID457Request : BaseRequestV2
{
    public RID457Request() { }

    [JsonIgnore]
    public override int Rid
    {
        get { return 457; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        json[2] = Json.Parse("[]");

        return json;
    }
}
