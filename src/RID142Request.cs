/*
 * Sends no value for the bonus list; the debug reply's payload is a fixed array of three number
 * pairs, [1,2], [2,1] and [3,1].
 */
using Engine.Net;

public class RID142Request : BaseRequestV2
{
    public RID142Request(
        )
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.GetBonusList; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;

        rc1817[2] = Json.Parse("[[1,2],[2,1],[3,1]]");

        return rc1817;
    }
}
