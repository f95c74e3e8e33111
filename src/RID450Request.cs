/*
 * Builds request 450 and its canned offline reply: an array of the request id, 0, and a fixed
 * alliance record whose "id" comes from the shared static newCreate flag.
 */
using System.Collections.Generic;
using Engine.Net;

public class RID450Request : BaseRequestV2
{
    public RID450Request() { }

    public static bool newCreate;

    [JsonIgnore]
    public override int Rid
    {
        get { return 450; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        json[2] = new Dictionary<string, object>()
        {
            { "id", AllianceId },
            { "icon", "1" },
            { "name", "1" },
            { "title", "1" },
            { "bb", "這邊寫些公告給成員看看吧。" },
            { "ch", "prg_100000026" }
        };

        // Set only after the dictionary has read AllianceId, so the first reply gets id "0" and
        // later ones "1", unless other code changes this public flag.
        newCreate = true;

        return json;
    }

    string AllianceId
    {
        get { return newCreate ? "1" : "0"; }
    }
}
