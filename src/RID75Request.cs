/// <summary>
/// Request with id 75 that sends its two constructor arguments as a two-element JSON array;
/// ResultType lists its result codes. GetDebugData builds a canned reply holding the id, result 0
/// and a change list with fixed and randomised entries under keys p and c.
/// </summary>
public class RID75Request : Engine.Net.BaseRequestV2
{
	public enum ResultType
	{
		SUCCESS = 0,
		LOCK = 11,
		NO_RESOURCE = 12,
		OVER_LIMIT = 14,
	}

	public RID75Request(int jigsawid,int seq)
	{
		Json _json = new Json();
		_json.IsArray = true;
		_json[0] = jigsawid;
		_json[1] = seq;
		SingleValue = _json;
	}
	
	
	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 75;
		}
	}

	public override Json GetDebugData()
	{
		var json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;

		var jsonChangeList = new Json();

		jsonChangeList["p"] = Json.Parse("[[1,-20]]");
		jsonChangeList["c"] = Json.Parse("[[5,["+RandomEx.GetInt(2000,5000) +",["+ RandomEx.GetInt(1101,1105) + ",1,1,0,0,0,0,0,0,2001]]]]");

		json[2] = jsonChangeList;
		
		return json;
	}
}
