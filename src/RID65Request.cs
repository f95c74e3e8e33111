/*
 * Request 65 sends an optional list of achievement ids; its offline reply maps achievement numbers
 * to "s" and "n" arrays.
 */
using Engine.Net;
using System.Collections.Generic;

public class RID65Request : BaseRequestV2
{
    public RID65Request(List<int> achieveLists = null)
    {
        // With no list, SingleValue stays unset instead of being given null.
        if (achieveLists != null)
        {
            SingleValue = achieveLists;
        }
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 65; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;

        Json achieve = new Json();
        Json normal = new Json();
        normal["s"] = Json.Parse("[0]");
        normal["n"] = Json.Parse("[null]");
        // Keys 1 to 7 all get the same normal entry, one "s" value 0 with a null "n".
        for (int i = 0; i < 7; i++)
        {
            int index = i + 1;
            achieve[index] = normal;
        }

        // Keys 8, 9 and 56 get two-element "s" and "n" arrays, so those three have two entries
        // each; keys 10 to 55 are absent from the reply.
        Json achieve8 = new Json();
        achieve8["s"] = Json.Parse("[0,0]");
        achieve8["n"] = Json.Parse("[[2],null]");
        achieve[8] = achieve8;

        Json achieve9 = new Json();
        achieve9["s"] = Json.Parse("[1,0]");
        achieve9["n"] = Json.Parse("[[10],[5]]");
        achieve[9] = achieve9;

        Json achieve56 = new Json();
        achieve56["s"] = Json.Parse("[1,0]");
        achieve56["n"] = Json.Parse("[[10],[5]]");
        achieve[56] = achieve56;

        json[2] = achieve;

        return json;
    }
}
