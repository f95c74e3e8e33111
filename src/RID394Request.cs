/*
 * Sends [year, [id]], nesting the single ID in its own array, the same shape RID404 uses for its
 * list of IDs. The canned reply's third slot is an empty list.
 */
using Engine.Net;

public class RID394Request : BaseRequestV2
{
	public RID394Request(int year, int id) : base()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = year;
		json[1] = new Json();
		json[1].IsArray = true;
		json[1][0] = id;
		SingleValue = json;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 394;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = Json.Parse("[]");

		return json;
	}
}
