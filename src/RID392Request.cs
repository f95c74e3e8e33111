/*
 * Sends the year, passed through Json.Parse, as the payload. The canned reply is a list holding
 * one nested entry.
 */
using Engine.Net;

public class RID392Request : BaseRequestV2
{
	public RID392Request(int year) : base()
	{
		SingleValue = Json.Parse(year);
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 392;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = Json.Parse("[ [1, 1, [1001, 0]] ]");

		return json;
	}
}
