/*
 * Takes no payload. The canned reply is an object with fixed "id", "d", "time" and "get" values,
 * plus a "g" value drawn by RandomEx.GetInt(4, 20), so that field changes between calls.
 */
using System.Collections.Generic;
using Engine.Net;

public class RID240Request : BaseRequestV2
{
    public RID240Request() : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 240;
        }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        // json2 refers to the same array as json, so the dictionary stored at slot 2 lands in the
        // returned reply.
        Json
        json2 = json;
        int num = 2;
        Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
        dictionary2.Add("id", Json.Parse("201609"));
        dictionary2.Add("d", Json.Parse("26"));
        dictionary2.Add("time", Json.Parse("12345678"));
        dictionary2.Add("get", Json.Parse("[[17,[3,50]],[17,[2,20]]]"));
        dictionary2.Add("g", Json.Parse(RandomEx.GetInt(4, 20)));
        json2[num] = dictionary2;
        return json;
    }
}
