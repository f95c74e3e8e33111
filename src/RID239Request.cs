/*
 * Sends a single amount as the payload. The canned reply wraps 80 in a one-element array, while
 * RID234 returns 80 bare.
 */
using Engine.Net;

public class RID239Request : BaseRequestV2
{
	public RID239Request(int amount) : base()
	{
		Json json = new Json();
		json.IsArray = true;
		SingleValue = amount;  // amount;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 239;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		Json json2 = Json.Parse("[80]");	// 固定
		json[2] = json2;

		return json;
	}
}
