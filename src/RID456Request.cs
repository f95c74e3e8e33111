/*
 * Request 456 sends the given int id as its single value; its offline reply is the request id, 0
 * and an empty array.
 */
using Engine.Net;

public class RID456Request : BaseRequestV2
{
    public RID456Request(int id)
    {
        SingleValue = id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 456; }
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
