using Engine.Net;
/// <summary>
/// Request 91 takes no arguments; its offline payload is always an empty array.
/// </summary>
public class RID91Request : BaseRequestV2
{
    public RID91Request()
        : base()
    {
    }
    [JsonIgnore]
    public override int Rid
    {
        get { return 91; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        result[2] = GetBuffDatas();
        return result;
    }

    /// <summary>
    /// Public and static, so other code gets the same array.
    /// </summary>
    public static Json GetBuffDatas()
    {
        Json jsonArray = new Json();
        jsonArray.IsArray = true;
        // Lasting buff 1003 at level 1, which the buff foothold of map 1011 raises.
        jsonArray[0] = Json.Parse("[32,[1003,1,-1]]");
        return jsonArray;

    }
}
