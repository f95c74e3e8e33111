/*
 * Request 53 sends the given team id as its single value; its offline reply is the request id, 0
 * and an empty Json object.
 */
using Engine.Net;

public class RID53Request : BaseRequestV2
{
    public RID53Request(int teamID)
    {
        SingleValue = teamID;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 53; }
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
