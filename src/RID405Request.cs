/*
 * Sends the nickname, cast to Json, as the payload, the same way RID401 does. The canned reply's
 * third slot is 0.
 */
using Engine.Net;

public class RID405Request : BaseRequestV2
{
	public RID405Request(string nickname) : base()
	{
		SingleValue = (Json)nickname;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 405;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = 0;

		return json;
	}
}
