/*
 * Request 82 takes no argument; its debug reply is [82, 0, {r: [1007], g: 1}], with r a
 * one-element array and g a number.
 */
using Engine.Net;

/// <summary>
/// 领取关卡奖励
/// </summary>
public class RID82Request : BaseRequestV2
{
    public RID82Request()
        : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 82; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        data["r"] = Json.Parse("[1007]");
        data["g"] = (Json)1;
        result[2] = data;
        return result;
    }
}
