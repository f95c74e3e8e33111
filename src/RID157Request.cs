/*
 * Sends the target id as a bare string for a friend PvP and fakes the reply under the keys "u",
 * "d", "b", "w" and "f".
 */
using Engine.Net;

public class RID157Request : BaseRequestV2
{
    public RID157Request(
        string id
        )
    {
        SingleValue = id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.PvPFriend; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;
        rc1817[2] = GetRpInfoData;

        return rc1817;
    }
    private Json GetRpInfoData
    {
        get
        {

            Json json = new Json();
            // The second field of "u" is a random 0 or 1, from Convert.ToInt16 of a random bool.
            json["u"] = Json.Parse("[掠奪目標機器人,"+ System.Convert.ToInt16(RandomEx.GetBool()) + "]");
            json["d"] = GetAttackDebuData();
           
            json["b"] = GetBuffDebugData();


            json["w"] = 0;

            json["f"] = GetFirnedData();
            return json;
        }
    }

    /// <summary>
    /// Index 0 gets one random hero entry, since the loop runs once, and index 1 gets the fixed
    /// pair [1,5].
    /// </summary>
    private Json GetFirnedData()
    {
        Json json = new Json();
        json.IsArray = true;

        for (var i = 0; i < 1; i++)
            json[i] = Json.Parse("[" + RandomEx.GetInt(1, 4) + RandomEx.GetInt(1, 5) + "0" + RandomEx.GetInt(1, 5) + ",1,1,0,0,0,0,0,0,1001]");

        json[1] = Json.Parse("[1,5]");

        return json;
    }
    private Json GetAttackDebuData()
    {
        Json json = new Json();
        json.IsArray = true;

        // Five attackers, each with an id made from a GetInt(1, 4) digit, a GetInt(1, 5) digit, a
        // 0 and another GetInt(1, 5) digit. For example, 1, 2, 0, 3 gives 1203.
        for (var i = 0; i < 5; i++)
            json[i] = Json.Parse("["+ RandomEx.GetInt(1, 4) + RandomEx.GetInt(1, 5) + "0" + RandomEx.GetInt(1, 5) + ",1,1,0,0,0,0,0,0,1001]");
        
        return json;
    }

    private Json GetBuffDebugData()
    {
        Json json = new Json();
        json.IsArray = true;

        return json;
    }
}
