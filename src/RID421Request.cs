/*
 * Sends the aid string as the payload. The canned reply is an object of fixed lists under "a",
 * "d", "t" and "b".
 */
using System.Collections.Generic;
using Engine.Net;

public class RID421Request : BaseRequestV2
{
	public RID421Request(string aid) : base()
	{
		SingleValue = (Json)aid;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 421;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		// json2 only aliases json, so the dictionary stored through it ends up in the returned
		// reply.
		Json
		json2 = json;
		int num = 2;
		Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
		// "a" lists five rows of eleven numbers each. "d" repeats those same five rows and then
		// adds four more, so every row of "a" also appears in "d".
		dictionary2.Add("a", Json.Parse("[[1101,60,2,132,79,79,0,0,0,1002,0],[1102,60,2,0,0,0,0,0,0,4004,0],[1103,60,2,65,71,71,0,0,0,3002,0],[1104,1,1,0,0,0,0,0,0,1004,0],[1105,1,2,0,0,0,0,0,0,1005,0]]"));
		dictionary2.Add("d", Json.Parse("[[1101,60,2,132,79,79,0,0,0,1002,0],[1102,60,2,0,0,0,0,0,0,4004,0],[1103,60,2,65,71,71,0,0,0,3002,0],[1104,1,1,0,0,0,0,0,0,1004,0],[1105,1,2,0,0,0,0,0,0,1005,0],[2101,1,1,0,0,0,0,0,0,2001,0],[2103,1,1,0,0,0,0,0,0,2003,0],[3403,1,2,106,61,58,1,0,0,3003,0],[1502,1,3,362,419,294,0,0,0,1002,0]]"));
		dictionary2.Add("t", Json.Parse("[[1001,1,2],[1002,2,11]]"));
		dictionary2.Add("b", Json.Parse("[]"));
		json2[num] = dictionary2;

		return json;
	}
}
