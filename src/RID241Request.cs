/*
 * Takes no payload. The canned reply is an object with a "pay" entry of -100 and a "get" entry of
 * 50 in the same [17,[x,n]] form, plus a "d" value from RandomEx.GetInt(4, 6).
 */
using System.Collections.Generic;
using Engine.Net;

public class RID241Request : BaseRequestV2
{
	public RID241Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 241;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		// json2 is just another name for json, so the reply is filled through it.
		Json
		json2 = json;
		int num = 2;
		Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
		dictionary2.Add("pay", Json.Parse("[[17,[1,-100]]]"));
		dictionary2.Add("get", Json.Parse("[[17,[3,50]]]"));
		dictionary2.Add("d", Json.Parse(RandomEx.GetInt(4, 6)));
		json2[num] = dictionary2;

		return json;
	}
}
