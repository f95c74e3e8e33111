/*
 * Request 501 sends a purchase type as an int; its offline reply is a fixed object with two
 * sections, "iap" and "pac", built from nested dictionaries and parsed arrays.
 */
using Engine.Net;
using System.Collections.Generic;

public class RID501Request : BaseRequestV2
{
    public RID501Request(InAppPurchaseType type)
    {
        SingleValue = (int)type;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 501; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        // Both sections share one shape, an "item" map with string keys plus "alive" 500 and an
        // "act" number (101 for "iap", 201 for "pac"); "iap" maps keys "1" to "6" to amounts 0, 0,
        // 100, 300, 500, 1000, and "pac" maps keys "1" to "11" to small arrays.
        json[2] = new Dictionary<string, object>()
        {
            { "iap", new Dictionary<string, object>() { { "item", new Dictionary<string, object>(){ { "1", 0 }, { "2", 0}, { "3", 100 }, { "4", 300}, { "5", 500}, { "6", 1000} } }, { "alive", 500 }, { "act", 101}} },
            { "pac", new Dictionary<string, object>() { { "item", new Dictionary<string, object>(){ { "1", Json.Parse("[0, 1]") }, { "2", Json.Parse("[1]")}, { "3", Json.Parse("[1]") }, { "4", Json.Parse("[1]")}, { "5", Json.Parse("[1]")}, { "6", Json.Parse("[0]")}, { "7", Json.Parse("[0]")}, { "8", Json.Parse("[0]")}, { "9", Json.Parse("[0]")}, { "10", Json.Parse("[0]")}, { "11", Json.Parse("[0]")} } }, { "alive", 500 }, { "act", 201}} }
        };

        return json;
    }
}
