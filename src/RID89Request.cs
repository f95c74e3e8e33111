/*
 * Request 89 sends either [mailID] or nothing, and its debug reply echoes whatever the caller
 * placed in SingleDaugData.
 */
using Engine.Net;

/// <summary>
/// 获取邮件信息
/// </summary>
public class RID89Request : BaseRequestV2
{
    public RID89Request(int mailID)
        : base()
    {
        Json args = new Json();
        args.IsArray = true;
        args[0] = (Json)mailID;
        SingleValue = args;
    }

    public RID89Request()
        : base()
    {
        Json args = new Json();
        SingleValue = null;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 89; }
    }

    [JsonIgnore]
    public Json SingleDaugData
    {
        get;
        set;
    }


    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        // If SingleDaugData was never set, the third slot is an empty Json, so it must be set
        // before GetDebugData is called for the reply to carry mail content.
        result[2] = SingleDaugData == null ? data : SingleDaugData;
        return result;
    }
}
