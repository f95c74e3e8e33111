/*
 * Sends the target status enum as its int value for the PvP accept; the debug reply carries an
 * empty array.
 */
using Engine.Net;

public class RID158Request : BaseRequestV2
{
    public RID158Request(
        RobTargetStatus status
        )
    {
        SingleValue = (int)status;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.PvpAccept; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;
        rc1817[2] = Json.Parse("[]");

        return rc1817;
    }
}
