/*
 * Sends the fbUidList string array directly as the payload. The canned reply answers with an
 * object holding empty "map" and "data" arrays.
 */
using Engine.Net;

public class RID236Request : BaseRequestV2
{
    public RID236Request(string[] fbUidList) : base()
    {
        SingleValue = fbUidList;  // fbUidList;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 236;
        }
    }

    public override Json GetDebugData()
    {
        Json json4 = new Json();
        json4.IsArray = true;
        json4[0] = Rid;
        json4[1] = 0;
        // Unlike the array around it, this Json is filled through string keys, which makes it an
        // object.
        Json
        json = new Json();
        json["map"] = Json.Parse("[]");
        json["data"] = Json.Parse("[]");
        json4[2] = json;

        return json4;
    }
}
