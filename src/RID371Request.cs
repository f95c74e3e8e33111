/*
 * Takes no payload. The canned reply is an object whose only "collection" entry comes from
 * GetCollectID, and GetCollectID always returns an empty array parsed from text.
 */
using System.Collections.Generic;
using Engine.Net;

public class RID371Request : BaseRequestV2
{
	public RID371Request() : base()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 371;
		}
	}

	public override Json GetDebugData()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = Rid;
		json[1] = 0;
		Json
		json2 = json;
		int num = 2;
		Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
		dictionary2.Add("collection", GetCollectID());
		json2[num] = dictionary2;

		return json;
	}

	private Json GetCollectID()
	{
		return Json.Parse("[]");
	}
}
