/*
 * Takes no payload. The canned reply is Rid, 0 and the single number 14 parsed from text.
 */
using Engine.Net;

public class RID250Request : BaseRequestV2
{
    public RID250Request() : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 250;
        }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        json[2] = Json.Parse("14");
        return json;
    }
}
