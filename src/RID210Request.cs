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
		json[2] = Json.Parse("[[60,4,1,1],[111,4,1,1],[68,4,1,1]]");

		return json;
	}
}
