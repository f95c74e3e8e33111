/*
 * Takes no payload. After Rid and 0, the canned reply pairs three IDs with nested triple lists,
 * all parsed from one literal.
 */
using Engine.Net;

public class RID220Request : BaseRequestV2
{
	public RID220Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 220;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = Json.Parse("[[1,[[17,1,100]]],[12,[[17,2,100]]],[26,[[17,3,50]]]]");

		return json;
	}
}
