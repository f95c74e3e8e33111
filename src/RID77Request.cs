/*
 * Request 77 sends one id as a bare number; its debug reply is [77, 0, {t: 10, b: 4}], built key
 * by key rather than parsed.
 */
using Engine.Net;

/// <summary>
/// 搜索异域钻石
/// </summary>
public class RID77Request : BaseRequestV2
{
    public RID77Request(int id)
        : base()
    {
        SingleValue = (Json)id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 77; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        data["t"] = (Json)10;
        data["b"] = (Json)4;
        result[2] = data;
        return result;
    }
}
