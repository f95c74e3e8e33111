/// <summary>
/// Builds request 0 from the game platform, the login platform and a token, packed as a
/// three-element array. Its debug data is a fixed array holding Rid, 0 and a two-string request.
/// </summary>
public class RID0Request:Engine.Net.BaseRequestV2
{
    public RID0Request(GamePlatform gamePlatform, LoginPlatform loginPlatform, string token = ""):base()
	{
		Json data = new Json();
		data.IsArray = true;
		// Each enum is cast to int before it is wrapped, so positions 0 and 1 carry plain numbers.
		// The token is sent as given, and it defaults to empty when the caller omits it.
		data[0] = (Json)(int)gamePlatform;
		data[1] = (Json)(int)loginPlatform;
        data[2] = (Json)token;

        SingleValue = data;
	}
	
	public override int Rid {
		get {
			return 0;
		}
	}

	public override Json GetDebugData ()
	{	
		Json request = new Json();
		request.IsArray = true;
        request[0] = "OOXX";
        request[1] = "PW123";

		Json debugData = new Json ();
		debugData.IsArray = true;
		
		// The debug array keeps the order [Rid, 0, payload] that the other requests use.
		debugData [0] = Rid;
		debugData [1] = 0;
		debugData [2] = request;
		
		return debugData;
	}	
}
