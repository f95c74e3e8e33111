using Engine.Net;

public class RID111Request : BaseRequestV2
{
    private static int flag = 0;
    
    public RID111Request() : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 111; }
    }

    /// <summary>
    /// Canned reply: the request id, result code 0, then a fixed payload.
    /// </summary>
    public override Json GetDebugData()
    {
        Json r = new Json();
        r.IsArray = true;
        r[0] = Rid;

        // 1.result
        r[1] = 0;

        // 2.result
        Json result = new Json();
        result = Json.Parse ("[1,-1,2000,prg_100000026,50]");
        r[2] = result;

        return r;
    }

}
