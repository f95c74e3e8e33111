/*
 * Sends a Json value for the collection bonus request and fakes a reply whose payload holds one
 * randomly sized item.
 */
using Engine.Net;

public class RID123Request : BaseRequestV2
{
    public RID123Request(
        Json fired
        )
    {
        Json rc1785 = new Json();
        rc1785.IsArray = true;
        SingleValue = fired;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.CollectionBonus; }
    }

    public override Json GetDebugData()
    {
        Json rc1822 = new Json();
        rc1822.IsArray = true;
        rc1822[0] = Rid;
        rc1822[1] = 0;
        Json rc1823 = new Json();
        rc1822[2] = rc1823;

        //取得最新泡泡
        int bubblepower = RandomEx.GetInt(500, 1000);
        Json itemjson = new Json();
        itemjson.IsArray = true;
        itemjson[0] = 2;
        itemjson[1] = bubblepower;
        rc1823[0] = itemjson;

        return rc1822;
    }
}
