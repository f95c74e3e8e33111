/// <summary>
/// Request 112 sends no value. Its debug data is one fixed array parsed from text and placed as the
/// payload after Rid and 0.
/// </summary>
public class RID112Request : Engine.Net.BaseRequestV2
{
	public RID112Request():base()
	{
	}
	
	[JsonIgnore]
	public override int Rid {
		get {
			return 112;
		}
	}

	public override Json GetDebugData ()
	{
		Json debugData = new Json ();
		debugData.IsArray = true;
		
		debugData [0] = Rid;
		debugData [1] = 0;

        Json dataStorage = new Json();

        dataStorage = Json.Parse("[21,[0001233,玩家本人,3101,25,120,10,1500],100,1200,[0,34]]");
        debugData [2] = dataStorage;

		return debugData;
	}	
}
