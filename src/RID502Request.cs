/*
 * Request 502 sends a type and a receipt as named fields instead of a single value; its offline
 * reply is a fixed object with "get" and "ns".
 */
using Engine.Net;
using System.Collections.Generic;

public class RID502Request : BaseRequestV2
{
    public RID502Request(int type, Json receipt)
    {
        Type = type;
        Receipt = receipt;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 502; }
    }

    /// <summary>
    /// JsonName makes the two properties serialize under the keys "t" and "c", while Rid is left
    /// out through JsonIgnore.
    /// </summary>
    [JsonName("t")]
    public int Type { get; set; }

    [JsonName("c")]
    public Json Receipt { get; set; }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        json[2] = new Dictionary<string, object>()
        {
            { "get", Json.Parse("[[1, 500]]")},
            { "ns", new Dictionary<string, object>(){ { "2", Json.Parse("[0]") } } }
        };

        return json;
    }
}
