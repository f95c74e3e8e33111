/*
 * Request 104 sends one item ID as a scalar. Its debug data has the same shape as request 102: a
 * consumed-item pair and a list of gained pairs.
 */
using System.Collections.Generic;

public class RID104Request:Engine.Net.BaseRequestV2
{

    public RID104Request(int itemID)
        : base()
    {
        SingleValue = Json.Parse(itemID);
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 104;
        }
    }

    public override Json GetDebugData()
    {
        Json debugData = new Json();
        debugData.IsArray = true;

        debugData[0] = Rid;
        debugData[1] = 0;
        // Keep these field shapes in step with the item and get fields of requests 101 and 102,
        // since all three use the same layout.
        debugData[2] = new Dictionary<string, object>{  
            {"item", Json.Parse("[1,2]")}, //0消耗道具ID 1消耗道具數
            {"get", Json.Parse("[[3,10]]")}, //4獲得物品==數量 (double List)
        };

        return debugData;
    }
}
