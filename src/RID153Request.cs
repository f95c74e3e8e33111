/*
 * Sends no value to begin a hero battle. The debug reply fakes the battle data, with nine random
 * defenders under "d", an empty buff array under "b" and "a" as the string "0".
 */
using Engine.Net;
public class RID153Request : BaseRequestV2
{
    public RID153Request(
        )
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.HeroBattleBegin; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;
        rc1817[2] = DebugInfo;

        return rc1817;
    }

    private Json DebugInfo
    {
        get
        {
            Json json = new Json();
            json["u"] = Json.Parse("[掠奪目標機器人," + GetRobNum +"]");

            json["d"] = GetDefenseDebuData();

            json["b"] = GetBuffDebugData();

            json["a"] = "0";
            return json;
        }
    }


    private Json GetDefenseDebuData()
    {
        Json json = new Json();
        json.IsArray = true;

        // Each defender id joins four digits as text: one from GetInt(1, 4), one from GetInt(1,
        // 5), a literal 0 and one from GetInt(1, 5). For example, 2, 3, 0, 1 gives 2301; the nine
        // fields after it are fixed.
        for (var i = 0; i < 9; i++)
            json[i] = Json.Parse("["+RandomEx.GetInt(1, 4) + RandomEx.GetInt(1, 5) + "0" + RandomEx.GetInt(1, 5) + ",1,1,0,0,0,0,0,0,1001]");

        return json;
    }

    /// <summary>
    /// Writes indexes 1 to 5, leaving 0 unset, each with RandomEx.GetInt(5, 500).
    /// </summary>
    Json GetRobNum
    {
        get
        {
            Json json = new Json();
            for (var i = 0; i < 5; i++)
            {
                var num = i + 1;
                
                    json[num] = RandomEx.GetInt(5, 500);

            }
            return json;
        }
    }

    private Json GetBuffDebugData()
    {
        Json json = new Json();
        json.IsArray = true;

        return json;
    }
}
