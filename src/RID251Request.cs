/*
 * Takes no payload. The canned reply is an object with "n" set to 20002 and "r" holding a list of
 * two number pairs.
 */
using System.Collections.Generic;
using Engine.Net;

public class RID251Request : BaseRequestV2
{
	public RID251Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 251;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		// json2 is only a second name for json, so the assignment below fills the returned array.
		Json
		json2 = json;
		int num = 2;
		Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
		dictionary2.Add("n", Json.Parse("20002"));
		dictionary2.Add("r", Json.Parse("[[1, 1], [2, 10]]"));
		json2[num] = dictionary2;

		return json;
	}
}
