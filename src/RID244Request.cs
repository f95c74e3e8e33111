/*
 * Sends a two-slot array of a type flag and a task ID. The canned reply is a fixed list of two
 * number pairs.
 */
using Engine.Net;

public class RID244Request : BaseRequestV2
{
	public RID244Request(bool isActivity, int taskID) : base()
	{
		Json json = new Json();
		json.IsArray = true;
		// true becomes 1 and false becomes 0, so (true, 7) sends [1,7].
		json[0] = (isActivity == false ? 0 : 1);  // type;
		json[1] = taskID;  // taskID;
		SingleValue = json;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 244;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = Json.Parse("[[1,500],[3,10]]");

		return json;
	}
}
