/*
 * Request 78 sends an id and a count and, for debug, returns a reply whose third slot is an object
 * with keys p and g, parsed from one literal.
 */
using Engine.Net;

/// <summary>
///招募英雄池
/// </summary>
public class RID78Request : BaseRequestV2
{
    public RID78Request(int id, int num)
        : base()
    {
        Json value = new Json();
        value.IsArray = true;
        // id goes first and num second.
        value[0] = (Json)id;
        value[1] = (Json)num;
        SingleValue = value;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 78; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        data = Json.Parse("{p:[[2,-10000]],g:[[24,[1,1]]]}");
        result[2] = data;
        return result;
    }
}
