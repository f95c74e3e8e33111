/*
 * Takes no payload. The canned reply is a four-element list, mixing text and a number, parsed from
 * one literal.
 */
using Engine.Net;

public class RID391Request : BaseRequestV2
{
	public RID391Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 391;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = Json.Parse("['1-5,11,13,16', 14890, '', '2']");
		return json;
	}
}
