/*
 * Request 73 sends a list of ints and, for debug, replies with an object keyed by number, where
 * most keys take one template entry and a few keys get their own parsed entries.
 */
using System.Collections.Generic;
using Engine.Net;

public class RID73Request : BaseRequestV2
{
    public RID73Request(List<int> lists)
        : base()
    {
        SingleValue = (Json)lists;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 73; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        Json data = new Json();
        int palnum = 0;
        Json jigJsonObject = new Json();
        jigJsonObject["ladder"] = (Json)(0);
        Json kuangJsonObject = new Json();
        jigJsonObject["info"] = Json.Parse("{10011:[1,[0,1,0]]}");
        jigJsonObject["a"] = Json.Parse("[1,10]");
        // palnum is i + 1, so the keys run from 2001 for i = 0 to 2010 for i = 9, and each is set
        // to the template.
        for (int i = 0; i < 10; i++)
        {
            palnum = (int)(i + 1);
            data[2000 + palnum] = jigJsonObject;
        }
        data[6047] = jigJsonObject;

        Json coursejigJsonObject = new Json();
        coursejigJsonObject["ladder"] = (Json)(0);
        coursejigJsonObject["info"] = Json.Parse("[1,1,1,1]");

        Json levelJsonObject = new Json();
        Json emptyJsonObject = new Json();
        levelJsonObject["info"] = Json.Parse("{10011:[0,3,[35,1102]]}");
        levelJsonObject["a"] = null;
        levelJsonObject["ladder"] = (Json)(0);
        // Key 5011 alone gets levelJsonObject, whose info differs and whose a is null; keys 2011
        // and 1 take the template.
        data[5011] = levelJsonObject;
        data[2011] = jigJsonObject;
        data[1] = jigJsonObject;
        // The jigsaws of RID71's debug reply: the battle ones (no activity), the inn's stock per slot and
        // the resource foothold's level.
        data[101101] = Json.Parse("{ladder:0,info:{10011:[1,[0,1,0]]}}");
        // Keys 201101 and 101105 copy the entry stored under 101101, so 101101 must be set before
        // them.
        data[201101] = data[101101];
        data[101102] = Json.Parse("{ladder:0,info:{0:2,1:3}}");
        data[101105] = data[101101];
        data[101107] = Json.Parse("{ladder:0,info:{0:1}}");
        result[2] = data;
        return result;
    }
}
