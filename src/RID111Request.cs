using Engine.Net;

public class RID111Request : BaseRequestV2
{
    private static int flag = 0;

    /// <summary>
    /// The step the offline reply gives: a found opponent (RID115) makes it FIGHTING, a fight begun
    /// (RID181) NORMAL again, as the server's would.
    /// </summary>
    public static CrossStep DebugStep = CrossStep.NORMAL;
    
    public RID111Request() : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 111; }
    }

    /// <summary>
    /// Offline reply: the request id, result code 0, then the step and a fixed payload.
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
        result[0] = (int)DebugStep;
        r[2] = result;

        return r;
    }

}
