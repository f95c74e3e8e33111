/*
 * Sends the ID wrapped in a one-element array, so 12 becomes [12]. The canned reply is a list
 * holding one pair.
 */
using Engine.Net;

public class RID395Request : BaseRequestV2
{
	public RID395Request(int id) : base()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = id;
		SingleValue = json;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 395;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = Json.Parse("[[1, 100]]");

		return json;
	}
}
