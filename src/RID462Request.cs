/*
 * Request 462 sends a list of string ids; its offline reply carries a random "donate" amount and a
 * "get" list holding one pair whose first value is 43 and second is random, both drawn with
 * RandomEx.GetInt(50, 500).
 */
using Engine.Net;
using System.Collections.Generic;

public class RID462Request : BaseRequestV2
{
    public RID462Request(List<string> idLists)
    {
        SingleValue = idLists;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 462; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        json[2] = new Dictionary<string, object>()
        {
            { "donate", RandomEx.GetInt(50, 500) },
            { "get", Json.Parse("[[43," + RandomEx.GetInt(50, 500) + "]]") },
        };

        return json;
    }
}
