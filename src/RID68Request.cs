/*
 * Request 68 sends [id, index] the same way request 66 does, but its debug reply carries an empty
 * array: [68, 0, []].
 */
using Engine.Net;

public class RID68Request : BaseRequestV2
{
    public RID68Request(int id, int index)
        : base()
    {
        // id goes to slot 0 and index to slot 1, so swapping the arguments changes what is sent.
        Json value = new Json();
        value.IsArray = true;
        value[0] = (Json)id;
        value[1] = (Json)index;
        SingleValue = value;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 68; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        data = Json.Parse("[]");
        result[2] = data;
        return result;
    }
}
