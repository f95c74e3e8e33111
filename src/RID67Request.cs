/*
 * Request 67 takes no arguments; its debug reply is the three-slot array [67, 0, "1"], whose last
 * slot is a string, not a number.
 */
using Engine.Net;

public class RID67Request: BaseRequestV2
{
    public RID67Request() : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 67; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        result[2] = (Json)"1";
        return result;
    }
}
