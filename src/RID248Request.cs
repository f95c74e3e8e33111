using System.Collections.Generic;
using Engine.Net;

public class RID248Request : BaseRequestV2
{
	public RID248Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 248;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		Json
		json2 = json;
		int num = 2;
		Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
		dictionary2.Add("info", Json.Parse("[[1,0],[2,0],[3,0],[5,0],[5,0],[6,0]]"));
		dictionary2.Add("time", Json.Parse(RandomEx.GetInt(400, 6000)));
		json2[num] = dictionary2;

		return json;
	}
}
