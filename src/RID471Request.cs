using System.Collections.Generic;
using Common.Data;
using Engine.Net;

/// <summary>
/// Request 471, sending a serial string; the debug reply is [number, chat list].
/// </summary>
public class RID471Request : BaseRequestV2
{
    // The offline server's alliance chat: the members' lines it starts with, then the lines sent
    // with RID470. A reply's serial is the number of lines; it holds the lines past the serial sent.
    static readonly List<Json> DebugLines = new List<Json>();

    /// <summary>
    /// Keeps a line the player sent (RID470) in the offline server's chat.
    /// </summary>
    public static void AddDebugLine(string message)
    {
        Json info = new Json();
        info.IsArray = true;
        info[0] = TimerEx.Add(0);
        info[1] = 0;
        Json speaker = new Json();
        speaker.IsArray = true;
        speaker[0] = PBDatas.UserData.NickName;
        speaker[1] = message;
        speaker[2] = PBDatas.UserData.Id;
        info[2] = speaker;
        DebugLines.Add(info);
    }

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
        if (DebugLines.Count == 0)
        {
            foreach (var line in GetChatInfo())
            {
                DebugLines.Add(line.Value);
            }
        }
        int sn;
        int.TryParse((string)SingleValue, out sn);
        Json lines = new Json();
        lines.IsArray = true;
        for (int i = sn; i < DebugLines.Count; i++)
        {
            lines.AddItem(DebugLines[i]);
        }
        Json debugInfo = new Json();
        debugInfo[0] = DebugLines.Count.ToString();
        debugInfo[1] = lines;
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
