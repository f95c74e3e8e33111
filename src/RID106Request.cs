/// <summary>
/// Request 106 sends a team ID and a weapon value as a two-element array. Its debug data holds only
/// Rid and 0, with no payload.
/// </summary>
public class RID106Request:Engine.Net.BaseRequestV2
{

    public RID106Request(int nTeamID, int nWeapoon)
        : base()
    {
        // The pair is built as text, so team 2 and value 5 give the string "[2,5]" before parsing.
        SingleValue = Json.Parse("[" + nTeamID + "," + nWeapoon + "]");
        SingleValue.IsArray = true;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 106;
        }
    }

    public override Json GetDebugData()
    {
        Json debugData = new Json();
        debugData.IsArray = true;

        debugData[0] = Rid;
        debugData[1] = 0;
        return debugData;
    }
}
