/*
 * Request 56 has no payload; its offline reply is a fixed player record holding a nickname, level
 * 40, newbie state 7, record strings and a node pair.
 */
using Engine.Net;
using System.Collections.Generic;

public class RID56Request : BaseRequestV2
{
    public RID56Request() { }

    [JsonIgnore]
    public override int Rid
    {
        get { return 56; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        // Keyed by the number 1501 with value 5, and placed in the reply under "card_awake".
        Json card1501 = new Json();
        card1501[1501] = 5;
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        json[2] = new Dictionary<string, object>()
        {
            { "rid",Rid },
            { "a_id" , "00000001" } ,
            { "nickname" , "測試玩家" } ,
            { "level" , 40 },
            { "card_awake" , card1501 },
            { "newbie_state" , 7 },
            { "records" , Json.Parse("[\"11111,11260,12155,41111,41151,41251,42151,51260,52155\",\"21-24,31,43\",\"111018\",\"5011-5012,5021\",\"101-102\"]") },
            { "node" , Json.Parse("[123,456]") },
            { "cn" , 1 },
            { "abb" , 0 },
            { "ann" , 0 },
        };

        return json;
    }
}
