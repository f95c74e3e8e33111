/*
 * Sends the token string as the payload. The canned reply puts a fixed token string at index 0 of
 * an inner Json stored in slot 2.
 */
using Engine.Net;

public class RID3Request : BaseRequestV2
{
	public RID3Request(string token) : base()
	{
		SingleValue = token;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 3;
		}
	}

	public override Json GetDebugData()
	{
		Json json2 = new Json();
		json2[0] = "FB_ACCESS_TOKEN_PLACEHOLDER";  // fbToken
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = json2;

		return json;
	}
}
