/*
 * Request 461 has no payload; its offline reply holds "ld" "10", "du" "4000", and "nr" from
 * TimerEx.Add with a random amount from RandomEx.GetInt(200, 300).
 */
using Engine.Net;
using System.Collections.Generic;

public class RID461Request : BaseRequestV2
{
    public RID461Request() { }

    [JsonIgnore]
    public override int Rid
    {
        get { return 461; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;

        json[2] = new Dictionary<string, object>()
        {
            { "ld", "10" },
            { "nr", TimerEx.Add(RandomEx.GetInt(200, 300)) },
            { "du", "4000" }
        };

        return json;
    }
}
