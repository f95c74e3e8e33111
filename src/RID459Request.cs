/*
 * Request 459 passes the caller's Json unchanged as its single value; its offline reply is the
 * request id, 0 and an empty array.
 */
using Engine.Net;

public class RID459Request : BaseRequestV2
{
    public RID459Request(Json data)
    {
        SingleValue = data;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 459; }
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
