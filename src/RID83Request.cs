/*
 * Request 83 takes no argument; its debug reply's third slot is a parsed four-entry array, the
 * same literal that request 84 returns.
 */
using Engine.Net;

/// <summary>
/// 问答随机
/// </summary>
public class RID83Request : BaseRequestV2
{
    public RID83Request()
        : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 83; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        result[2] = Json.Parse("[[1,20],[31,[1101,3]],[31,[1101,1]],[31,[1101,5]]]");
        return result;
    }
}
