/*
 * Request 102 sends one item ID as a scalar. Its debug data has the same item and get fields as
 * request 101, but no id or pay.
 */
using System.Collections.Generic;

public class RID102Request:Engine.Net.BaseRequestV2
{

    public RID102Request(int itemID)
        : base()
    {
        SingleValue = Json.Parse(itemID);
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 102;
        }
    }

    public override Json GetDebugData()
    {
        Json debugData = new Json();
        debugData.IsArray = true;

        debugData[0] = Rid;
        debugData[1] = 0;
        // The "get" field is nested one level deeper than "item" because it holds a list of [id,
        // count] pairs rather than one pair.
        debugData[2] = new Dictionary<string, object>{  
            {"item", Json.Parse("[2,1]")}, //0消耗道具ID 1消耗道具數
            {"get", Json.Parse("[[3,1]]")}, //4獲得物品==數量 (double List)
        };

        return debugData;
    }
}
