/*
 * Request 458 sends an operation and an alliance id together; its offline reply is the request id,
 * 0 and an empty array.
 */
using Engine.Net;
using Assets.Alliance.Scripts.Enums;

public class RID458Request : BaseRequestV2
{
    public RID458Request(OperationType id, string aid)
    {
        // The payload is the two-element array [operation as int, aid], in that order.
        Json json = new Json();
        json.IsArray = true;
        json[0] = (int)id;
        json[1] = aid;

        SingleValue = json;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 458; }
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
