/*
 * Request 52 sends a two-element array [id, team]; its offline reply is the request id, 0 and an
 * empty Json object.
 */
using Engine.Net;

public class RID52Request : BaseRequestV2
{
    public RID52Request(int id, Json team)
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = id;
        json[1] = team;
        SingleValue = json;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 52; }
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
