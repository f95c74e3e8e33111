/*
 * Request 100 sends a list of ints as one JSON array. Its debug data is an array of Rid, 0 and a
 * payload that maps string keys to two-number arrays.
 */
using System.Collections.Generic;

public class RID100Request:Engine.Net.BaseRequestV2
{

    public RID100Request(IList<int> list)
        : base()
    {
        SingleValue = Json.Parse(list);
        // IsArray is set after parsing, so the value is flagged as an array whatever Parse
        // produced from the list.
        SingleValue.IsArray = true;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 100;
        }
    }

    public override Json GetDebugData()
    {
        Json debugData = new Json();
        debugData.IsArray = true;

        debugData[0] = Rid;
        debugData[1] = 0;
        // Every value is parsed from text into a two-element array. For example, key "1" gives
        // [2,1] and key "24" gives [0,1].
        debugData[2] = new Dictionary<string, object>{  
            {"1", Json.Parse("[2,1]")},
            {"2", Json.Parse("[1,1]")},
            {"3", Json.Parse("[0,1]")},//1.本期投注 2.獎金池
            {"11", Json.Parse("[0,1]")},
            {"21", Json.Parse("[0,1]")},
            {"22", Json.Parse("[0,1]")},
            {"23", Json.Parse("[0,1]")},
            {"24", Json.Parse("[0,1]")},
        };

        return debugData;
    }
}
