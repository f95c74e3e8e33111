/*
 * Takes no payload. The canned reply is Rid, 0 and the bare number 80 parsed from text.
 */
using Engine.Net;

public class RID234Request : BaseRequestV2
{
	public RID234Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 234;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		Json json2 = Json.Parse("80");
		json[2] = json2;

		return json;
	}
}
