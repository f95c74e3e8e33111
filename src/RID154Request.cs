/*
 * Sends a PvP request as [id, protect], with defaults of "" and false. It fakes a reply with
 * random defenders under "d", an empty "b" and "a" as the number 0.
 */
using Engine.Net;
public class RID154Request : BaseRequestV2
{
    public RID154Request(string id = "", bool protect = false)
    {
        Json rc = new Json();
        rc.IsArray = true;
        rc[0] = id;
        rc[1] = protect;
        SingleValue = rc;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.PvP; }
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
            json["u"] = Json.Parse("[掠奪目標機器人," + GetRobNum + "]");
            json["d"] = GetDefenseDebuData();

            json["b"] = GetBuffDebugData();

            // Unlike the hero battle reply, "a" is an int here, not a string.
            json["a"] = 0;
            return json;
        }
    }


    private Json GetDefenseDebuData()
    {
        Json json = new Json();
        json.IsArray = true;

        // Nine defenders, each with an id built from three random digits around a literal 0. For
        // example, 1, 4, 0, 2 gives 1402, followed by nine fixed fields.
        for (var i = 0; i < 9; i++)
            json[i] = Json.Parse("[" + RandomEx.GetInt(1, 4) + RandomEx.GetInt(1, 5) + "0" + RandomEx.GetInt(1, 5) + ",1,1,0,0,0,0,0,0,1001]");

        return json;
    }

    /// <summary>
    /// Indexes 1 to 5 each get RandomEx.GetInt(5, 500); index 0 is never written.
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
