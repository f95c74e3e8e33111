/*
 * Sends the aid string as the payload. The canned reply's third slot is a mixed list parsed from
 * one literal, and that list starts with a nested row.
 */
using Engine.Net;

public class RID422Request : BaseRequestV2
{
	public RID422Request(string aid) : base()
	{
		SingleValue = (Json)aid;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 422;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = Json.Parse("[[[1101,1,1,0,0,0,0,0,0,1001,0],[1,10],[]],27,測試玩家,2847463,11824,[null,0],-1,11,418,118,1,1]");
		return json;
	}
}
