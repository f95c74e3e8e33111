/*
 * Request 54 sends the team wrapped in a one-element array; its offline reply is the request id, 0
 * and an empty Json object.
 */
using Engine.Net;

public class RID54Request : BaseRequestV2
{
    public RID54Request(Json team)
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = team;
        SingleValue = json;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 54; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        Json result = new Json();
        json[2] = result;

        return json;
    }
}
