/*
 * Takes no payload. The canned reply is [1, t], where t is the result of TimerEx.Add(3000.0)
 * joined into the literal before it is parsed.
 */
using Engine.Net;

public class RID247Request : BaseRequestV2
{
	public RID247Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 247;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = Json.Parse("[1," + TimerEx.Add(3000.0) + "]");

		return json;
	}
}
