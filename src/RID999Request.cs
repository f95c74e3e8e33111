using Engine.Net;

/// <summary>
/// Request 999 overrides only Rid, so it uses the base class offline reply.
/// </summary>
public class RID999Request : BaseRequestV2
{
    public RID999Request()
        : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 999; }
    }
}
