/*
 * Request 465 sends a rank type as an int; its offline reply is an object with "list", 200
 * generated rows, and "self", the caller's entry.
 */
using Engine.Net;
using Assets.Alliance.Scripts.Enums;

public class RID465Request : BaseRequestV2
{
    public RID465Request(RankInType type)
    {
        SingleValue = (int)type;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 465; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        Json result = new Json();
        // DebugInfo and SelfInfo draw fresh random values on every read, so each call gives
        // different numbers.
        result["list"] = DebugInfo;
        result["self"] = SelfInfo;
        json[2] = result;

        return json;
    }

    Json DebugInfo
    {
        get
        {
            // Always 200 rows whatever the rank type sent, with names numbered 1 to 200.
            int Count = 200;
            Json json = new Json();

            for (int i = 0; i < Count; i++)
            {
                Json info = new Json();
                info.IsArray = true;
                // Each row has five fields: [random, name, 1, random, random].
                info = Json.Parse("[" + RandomEx.GetInt(1, 10000) + ",聯盟機器人" + (i + 1) + "," + 1 + "," + RandomEx.GetInt(1, 51) + "," + RandomEx.GetInt(0, 100000) + "]");
                json.AddItem(info);
            }
            return json;
        }
    }

    /// <summary>
    /// Returns [number from RandomEx.GetInt(1, 100), row], where the row has the same five-field
    /// shape as the list rows.
    /// </summary>
    public Json SelfInfo
    {
        get
        {
            Json json = new Json();
            json.IsArray = true;
            json[0] = RandomEx.GetInt(1, 100);
            json[1] = Json.Parse("[" + RandomEx.GetInt(1, 10000) + ",自己的聯盟名稱," + 1 + "," + RandomEx.GetInt(1, 51) + "," + RandomEx.GetInt(0, 100000) + "]");
            return json;
        }
    }
}
