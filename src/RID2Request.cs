/*
 * Sends a login platform number and a token as a two-slot array. The canned reply has the same
 * shape as RID1's, with fixed uid and ms strings.
 */
using Engine.Net;

public class RID2Request : BaseRequestV2
{
	/// <summary>
	/// The nonzero values name failure reasons. SUCCESS equals the 0 that GetDebugData always
	/// writes into slot 1.
	/// </summary>
	public enum StatesType
	{
		SUCCESS = 0,
		FAILED_ALREADY_BINDED = 11,
		FAILED_DATA = 12,
		FAILED_UNDEFINED_LOGIN_PLATFORM = 13,
	}

	public RID2Request(LoginPlatform loginPlatform, string token) : base()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = (int)loginPlatform;  // loginPlatform;
		json[1] = token;  // token;
		SingleValue = json;
	}

	public override int Rid
	{
		get
		{
			return 2;
		}
	}

	public override Json GetDebugData()
	{
		Json json2 = new Json();
		json2.IsArray = true;
		json2[0] = "99999";  // uid
		json2[1] = "00000";  // ms
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		json[2] = json2;

		return json;
	}
}
