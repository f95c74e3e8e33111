using Engine.Net;

/// <summary>
/// Request 470, sending one string id; the debug payload is a fresh, empty Json.
/// </summary>
public class RID470Request : BaseRequestV2
{
    public RID470Request(string id)
    {
        SingleValue = id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 470; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        // The offline server keeps the line, and the chat server tells the alliance to fetch it.
        RID471Request.AddDebugLine((string)SingleValue);
        Assets.Common.Scripts.RPC.RPCComponent.Instance.Notify(471);

        Json debugInfo = new Json();
        json[2] = debugInfo;

        return json;
    }
}
