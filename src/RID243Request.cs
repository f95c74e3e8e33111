/*
 * Takes no payload. The canned reply holds "daily" and "act" lists that pair IDs 11 to 16 with
 * TimerEx.Add results, plus a "time" drawn by RandomEx.GetInt(400, 6000).
 */
using System.Collections.Generic;
using Engine.Net;

public class RID243Request : BaseRequestV2
{
	public RID243Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 243;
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
		dictionary2.Add("daily", Json.Parse(string.Concat(new object[] { "[[11,", GetDailyTimeStamp, "],[12,", GetDailyTimeStamp, "],[13,", GetDailyTimeStamp, "],[14,", GetDailyTimeStamp, "],[15,", GetDailyTimeStamp, "],[16,", GetDailyTimeStamp, "]]" })));
		dictionary2.Add("act", Json.Parse(string.Concat(new object[] { "[[11,", GetRandomTimeStamp, "],[12,", GetRandomTimeStamp, "],[13,", GetRandomTimeStamp, "],[14,", GetRandomTimeStamp, "],[15,", GetRandomTimeStamp, "],[16,", GetRandomTimeStamp, "]]" })));
		dictionary2.Add("time", Json.Parse(RandomEx.GetInt(400, 6000)));
		json2[num] = dictionary2;

		return json;
	}

	private double GetDailyTimeStamp
	{
		get
		{
			// Every read passes the same 21600 offset, so all six "daily" entries are built from
			// one offset.
			return TimerEx.Add(21600.0);
		}
	}

	private double GetRandomTimeStamp
	{
		get
		{
			// Each read draws a new offset in the 86400 to 172800 range, so the six "act" entries
			// are computed separately.
			return TimerEx.Add(RandomEx.GetInt(86400, 172800));
		}
	}
}
