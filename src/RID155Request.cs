/*
 * Sends no value for the friend question; the debug payload is a random bool turned by
 * Convert.ToInt16 into 1 for true or 0 for false.
 */
using Engine.Net;

public class RID155Request : BaseRequestV2
{
    public RID155Request(
        )
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.FriendQuestion; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;
        rc1817[2] = System.Convert.ToInt16( RandomEx.GetBool());

        return rc1817;
    }
}
