/*
 * Builds the login payload as a four-slot array of platform number, account, password and ver.
 * GetDebugData returns a canned reply of Rid, 0 and a fixed uid/ms pair.
 */
using Engine.Net;

public class RID1Request : BaseRequestV2
{
	public RID1Request(GamePlatform gamePlatform, string account, string password, string ver) : base()
	{
		Json json = new Json();
		json.IsArray = true;
		// The enum is cast so that this slot carries its numeric value and not its name.
		json[0] = (int)gamePlatform;  // loginPlatform;
		json[1] = account;  // account;
		json[2] = password;  // password;
		json[3] = ver;  // ver;
		SingleValue = json;
	}

	public override int Rid
	{
		get
		{
			return 1;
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
