/*
 * Takes no payload. The canned reply's third slot is a fixed text prefix followed by the result of
 * RandomEx.GetInt(1, 1000).
 */
using Engine.Net;

public class RID403Request : BaseRequestV2
{
	public RID403Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 403;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = "隨機名稱" + RandomEx.GetInt(1, 1000);

		return json;
	}
}
