/*
 * Request 460 sends the given list of int ids as its single value; its offline reply is the
 * request id, 0 and an empty array.
 */
using Engine.Net;
using System.Collections.Generic;

public class RID460Request : BaseRequestV2
{
    public RID460Request(List<int> idLists)
    {
        SingleValue = idLists;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 460; }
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
