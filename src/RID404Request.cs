/*
 * Sends [type, [ids...]]. The single-ID constructor and the array constructor build the same
 * shape, so one ID gives a one-element inner list.
 */
using Engine.Net;

public class RID404Request : BaseRequestV2
{
	public RID404Request(int type, int id) : base()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = type;
		json[1] = new Json();
		json[1].IsArray = true;
		json[1][0] = id;
		SingleValue = json;
	}

	public RID404Request(int type, int[] ids) : base()
	{
		Json json = new Json();
		json.IsArray = true;
		json[0] = type;
		json[1] = new Json();
		json[1].IsArray = true;
		// Copies the IDs in order, so type 2 with {5, 7} sends [2,[5,7]]. A null array throws at
		// ids.Length.
		for (int i = 0; i < ids.Length; i++)
		{
			json[1][i] = ids[i];
		}
		SingleValue = json;
	}

	[JsonIgnore]
	public override int Rid
	{
		get
		{
			return 404;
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
