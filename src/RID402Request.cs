/*
 * Sends the TutorialStep as its integer value. The canned reply's third slot is simply 0.
 */
using Engine.Net;

public class RID402Request : BaseRequestV2
{
	public RID402Request(TutorialStep id) : base()
	{
		SingleValue = (int)id;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 402;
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
