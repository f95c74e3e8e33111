/*
 * Takes no payload. The canned reply is built from the settings table and not from a literal, by
 * reading Fixed entry 701.
 */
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
		// The stamina the spring gives, as the resource entries the caller adds.
		json2[num] = Json.Parse("[[3," + (int)Common.Settings.PBSettingsV3.Fixed[701].Value + "]]");

		return json;
	}
}
