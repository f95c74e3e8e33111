/*
 * Sends no value for the chip exchange. The debug reply is an object with "n", a random number
 * from GetInt(50, 100), and "m", three fixed card entries.
 */
using Engine.Net;
using System.Collections.Generic;

public class RID175Request : BaseRequestV2
{
    public RID175Request(
        )
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.ChipExchangeV2; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;
        rc1817[2] = new Dictionary<string, object>()
        {
            { "n", RandomEx.GetInt(50, 100) },
            { "m", GetCardList() }
        };

        return rc1817;
    }

    /// <summary>
    /// Entries 101, 102 and 103, each followed by -1 and 0, are parsed from fixed text on every
    /// call.
    /// </summary>
    private Json GetCardList()
    {
        Json array = new Json();

        array[0] = Json.Parse("[101,-1,0]");
        array[1] = Json.Parse("[102,-1,0]");
        array[2] = Json.Parse("[103,-1,0]");
        return array;
    }
 }
