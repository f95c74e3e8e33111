/*
 * Wraps one army id in a one-element array for the try-wear request; the debug reply is [Rid, 0,
 * {}] with an empty payload.
 */
using Engine.Net;

public class RID144Request : BaseRequestV2
{
    public RID144Request(
        int armyID
        )
    {
        Json rc1820 = new Json();
        rc1820.IsArray = true;
        // For example, armyID 7 is sent as [7].
        rc1820[0] = armyID;
        SingleValue = rc1820;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.TryWearAsher; }
    }

    public override Json GetDebugData()
    {
        Json rc1821 = new Json();
        rc1821.IsArray = true;
        rc1821[0] = Rid;
        rc1821[1] = 0;
        Json rc1822 = new Json();
        rc1821[2] = rc1822;
        return rc1821;
    }
 }
