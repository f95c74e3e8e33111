/*
 * Sends whatever arguments are passed, parsed into Json and then marked as an array. The canned
 * reply carries only Rid and 0.
 */
using Engine.Net;

public class RID393Request : BaseRequestV2
{
	public RID393Request(params object[] message) : base()
	{
		SingleValue = Json.Parse(message);
		SingleValue.IsArray = true;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 393;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		return json;
	}
}
