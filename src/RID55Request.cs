/*
 * Request 55 sends a hero id and a tec id as the two-element array [heroPID, tecID]; its offline
 * reply is the request id, 0 and an empty Json object.
 */
using Engine.Net;

public class RID55Request : BaseRequestV2
{
    public RID55Request(string heroPID, int tecID)
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = heroPID;
        json[1] = tecID;

        SingleValue = json;
    }
    
    [JsonIgnore]
    public override int Rid
    {
        get { return 55; }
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
