/*
 * Takes no payload. The canned reply is an object with an empty "ff" list, "limit" set to 30 and
 * "alive" set to 300.
 */
using Engine.Net;

public class RID237Request : BaseRequestV2
{
	public RID237Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 237;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		Json
		json2 = new Json();
		json2["ff"] = Json.Parse("[]");
		json2["limit"] = 30;
		json2["alive"] = 300;
		json[2] = json2;

		return json;
	}
}
