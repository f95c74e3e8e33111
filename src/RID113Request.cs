/// <summary>
/// Request 113 sends no value. Its debug data is an object whose key r holds ranked rows and whose
/// key t holds a number.
/// </summary>
public class RID113Request : Engine.Net.BaseRequestV2
{
    public RID113Request()
        : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 113;
        }
    }

    public override Json GetDebugData()
    {
        Json debugData = new Json();
        debugData.IsArray = true;

        debugData[0] = Rid;
        debugData[1] = 0;

        Json dataStorage = new Json();
        // Each row in r is a three-element array of a number, a name and a score. The rows run 1,
        // 2, 3, then 999 and 1000, and the last row starts with 0 and has a score of 0.
        dataStorage["r"] = Json.Parse("[[1,第一名機器人,127],[2,第二名機器人,100],[3,第三機器人,50],[999,到數第二機器人,27],[1000,到數第一機器人,2],[0,香蕉你的大俠,0] ]");
        dataStorage["t"] = 500;

        debugData[2] = dataStorage;

        return debugData;
    }
}
