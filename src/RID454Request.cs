/*
 * Request 454 sends the given string id as its single value; its offline reply is the request id,
 * 0 and an empty array.
 */
using Engine.Net;

public class RID454Request : BaseRequestV2
{
    public RID454Request(string id)
    {
        SingleValue = id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 454; }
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
