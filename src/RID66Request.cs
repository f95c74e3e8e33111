/*
 * Request 66 sends an id and an index as a two-element array and, for debug use, builds a canned
 * reply of the form [66, 0, [[2,-10]]].
 */
using Engine.Net;

public class RID66Request : BaseRequestV2
{
    public RID66Request(int id,int index)
        : base()
    {
        // Argument order is fixed: slot 0 holds id and slot 1 holds index.
        Json value = new Json();
        value.IsArray = true;
        value[0] = (Json)id;
        value[1] = (Json)index;
        SingleValue = value;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 66; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        data = Json.Parse("[[2,-10]]");
        result[2] = data;
        return result;
    }
}
