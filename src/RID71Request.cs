using Engine.Net;

/// <summary>
/// 拼图运送
/// </summary>
public class RID71Request : BaseRequestV2
{
    /// <summary>
    /// Request 71 takes an optional map id; zero is the default and means no argument.
    /// </summary>
    public RID71Request(int mapId = 0)
        : base()
    {
        // Zero cannot be sent as a real map id, because it is treated as absent.
        if (mapId != 0)
        {
            SingleValue = (Json)mapId;
        }
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 71; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        result[2] = GetUserJigsawDatas();
        return result;
    }

    /// <summary>
    /// Shared offline jigsaw data, public and static so other code can reuse the same entries.
    /// </summary>
    public static Json GetUserJigsawDatas()
    {
        Json jsonArray = new Json();
        jsonArray.IsArray = true;
        // Indexing at Count appends, so entries keep their insertion order.
        jsonArray[jsonArray.Count] = Json.Parse("[22,[201101,0]]");
        jsonArray[jsonArray.Count] = Json.Parse("[22,[101101,0]]");
        // The foothold pieces of map 1011, already placed.
        foreach (int id in new[] { 101102, 101103, 101105, 101106, 101107, 101108 })
        {
            jsonArray[jsonArray.Count] = Json.Parse("[22,[" + id + ",1]]");
        }
        return jsonArray;
    }
}
