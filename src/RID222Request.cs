/*
 * Takes no payload. The canned reply holds an object with the same "pay" list as RID211 and the
 * same "item" list as RID220.
 */
using System.Collections.Generic;
using Engine.Net;

public class RID222Request : BaseRequestV2
{
	public RID222Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 222;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		// json2 is the same object as json, so slot 2 written here shows up in the returned reply.
		Json
		json2 = json;
		int num = 2;
		Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
		dictionary2.Add("pay", Json.Parse("[[19,-1]]"));
		dictionary2.Add("item", Json.Parse("[[1,[[17,1,100]]],[12,[[17,2,100]]],[26,[[17,3,50]]]]"));
		json2[num] = dictionary2;

		return json;
	}
}
