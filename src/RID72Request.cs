/*
 * Request 72 sends a list of ints as its whole argument; the debug reply is [72, 0, {get,
 * complete}] with both keys set to null.
 */
using System.Collections.Generic;
using Engine.Net;

public class RID72Request : BaseRequestV2
{
    public RID72Request(List<int> lists)
        : base()
    {
        SingleValue = (Json)lists;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 72; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        data["get"] = null;
        data["complete"] = null;
        result[2] = data;
        return result;
    }
}
