using Engine.Net;

/// <summary>
/// Request 471, sending a serial string; the debug reply is [number, chat list].
/// </summary>
public class RID471Request : BaseRequestV2
{
    public RID471Request(string sn)
    {
        SingleValue = sn;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 471; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        Json debugInfo = new Json();
        debugInfo[0] = RandomEx.GetInt(1, 10000);
        debugInfo[1] = GetChatInfo();
        json[2] = debugInfo;

        return json;
    }

    Json GetChatInfo()
    {
        Json json = new Json();

        // Number of chat lines comes from RandomEx.GetInt(1, 3); its bound handling is defined
        // there.
        int Count = RandomEx.GetInt(1, 3);
        for (int i = 0; i < Count; i++)
        {
            Json info = new Json();
            info.IsArray = true;
            info[0] = TimerEx.Add(3);
            info[1] = 0;
            // Each line is built as [time, 0, speaker array], with the time 3 past now by
            // TimerEx.Add.
            string j1 = (string)Json.Parse("[測試玩家,自己發言 " + i + "]");
            string j2 = (string)Json.Parse("[會員" + (i + 1) + ",隨便回覆index = " + (i + 1) + "]");
            // Draw is from 6 to 10, so the test for 5 or less never passes and j2 is always
            // picked.
            Json speaker = Json.Parse(RandomEx.GetInt(6, 10) <= 5 ? j1 : j2);
            speaker.IsArray = true;
            info[2] = speaker;
            json.AddItem(info);
        }
        return json;
    }
}
