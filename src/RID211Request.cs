/*
 * Sends a single team ID as the payload. The canned reply's third slot is an object with "player"
 * and "pay" entries.
 */
using System.Collections.Generic;
using Engine.Net;

public class RID211Request : BaseRequestV2
{
	public RID211Request(int teamID) : base()
	{
		Json json = new Json();
		json = teamID;  // teamID;
		SingleValue = json;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 211;
		}
	}

	public override Json GetDebugData()
	{
		Json json4 = new Json();
		json4.IsArray = true;
		json4[0] = Rid;
		json4[1] = 0;
		// json is only a second name for json4, so writing slot num through it fills the array
		// that is returned.
		Json
		json = json4;
		int num = 2;
		Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
		dictionary2.Add("player", Json.Parse("[61,[1204,1,1,0,0,0,0,0,0,1004],4,2]"));
		dictionary2.Add("pay", Json.Parse("[[19,-1]]"));
		json[num] = dictionary2;

		return json4;
	}
}
