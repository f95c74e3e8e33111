/*
 * Takes no payload. The canned reply is Rid, then 0, then a fixed list of three nested entries
 * parsed from one literal.
 */
using Engine.Net;

public class RID210Request : BaseRequestV2
{
	public RID210Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 210;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = Json.Parse("[[60,[1201,1,1,0,0,0,0,0,0,1001],1,1],[111,[1202,1,1,0,0,0,0,0,0,1002],2,1],[68,[1203,1,1,0,0,0,0,0,0,1003],3,1]]");

		return json;
	}
}
