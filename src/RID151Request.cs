/*
 * Sends no value for the attack place list and returns a canned place entry as the debug reply's
 * payload.
 */
using Engine.Net;

public class RID151Request : BaseRequestV2
{
    public RID151Request(
        )
    {

        
    }
    /// <summary>
    /// Static, so it is shared by all instances. The first debug reply takes the else branch and
    /// drops it to 0, and every later call takes the first branch.
    /// </summary>
    private static int flag = 1;

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.AttackPlaceList; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;
        //邏輯判斷 //因為需要判斷進入第一關關卡 //這樣會強制使用第一關的地圖
        Json debugData = new Json();
        if (flag == 0)
        {
            debugData = Json.Parse("[1,-1,prg_100000026]");
        }
        else
        {

            flag--;
            debugData = Json.Parse("[2,30,prg_100000026]");
        }
        debugData = Json.Parse("[1,-1,prg_100000026]");
        rc1817[2] = debugData;
        return rc1817;
    }
}
