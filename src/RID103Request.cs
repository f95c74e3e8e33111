/*
 * Request 103 sends no value. Its debug data holds an item object keyed by number, each entry a
 * two-number array, and an alive number.
 */
using System.Collections.Generic;

public class RID103Request:Engine.Net.BaseRequestV2
{
    public RID103Request()
        : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 103;
        }
    }

    public override Json GetDebugData()
    {
        Json debugData = new Json();
        debugData.IsArray = true;

        debugData[0] = Rid;
        debugData[1] = 0;
        // Parse receives a string for item but a bare int for alive, so alive stays a plain
        // number.
        debugData[2] = new Dictionary<string, object>{  
            {"item", Json.Parse("{1:[1,200],2:[1,2000],3:[1,1122]}")}, 
            {"alive", Json.Parse(120)},
        };

        return debugData;
    }
}
