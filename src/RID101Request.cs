/*
 * Request 101 sends a single item ID. Its debug data returns an id, the consumed item as an [id,
 * count] pair, and lists of gained and paid pairs.
 */
using System.Collections.Generic;

public class RID101Request:Engine.Net.BaseRequestV2
{

    public RID101Request(int itemID)
        : base()
    {
        // Only the ID is parsed and IsArray is never set, so the value goes out as a scalar, not
        // an array.
        SingleValue = Json.Parse(itemID);
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 101;
        }
    }

    public override Json GetDebugData()
    {
        Json debugData = new Json();
        debugData.IsArray = true;

        debugData[0] = Rid;
        debugData[1] = 0;
        // The "get" and "pay" fields are lists of pairs, so a single pair still sits inside an
        // outer array.
        debugData[2] = new Dictionary<string, object>{  
            {"id", Json.Parse("3")}, //能量晶格箱
            {"item", Json.Parse("[0,1]")}, //0消耗道具ID 1消耗道具數
            {"get", Json.Parse("[[3,10]]")}, //4獲得物品==數量 (double List)
            {"pay", Json.Parse("[[2,-100]]")}, //4花費好==數量 (double List)
        };

        return debugData;
    }
}
