/*
 * Wraps any arguments into one Json forced to be an array, under Rid 0; its debug reply is an
 * object with status 0 and an empty data, not a three-slot array.
 */
using Engine.Net;

public class RIDxxxRequest : BaseRequestV2
{
    public RIDxxxRequest(params object[] message)
        : base()
    {
        SingleValue = Json.Parse(message);
        SingleValue.IsArray = true;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 0; }
    }

    public override Json GetDebugData()
    {
        Json data = new Json();
        data["status"] = (Json)0;
        Json message = new Json();
        data["data"] = message;
        return data;
    }

}
