/// <summary>
/// Request 10 sends its params arguments as one JSON array. Its debug data builds a long payload of
/// [id, value] entries: fixed resource amounts, randomly drawn item counts, and fixed chips and
/// skill levels. Every entry after the first seven is appended at index Count, so the payload order
/// follows the order of the code.
/// </summary>
public class RID10Request : Engine.Net.BaseRequestV2
{
	public RID10Request (params object[] message):base()
	{
		SingleValue=Json.Parse(message);
        // IsArray is set after parsing, so the value is flagged as an array even when no arguments
        // are passed.
        SingleValue.IsArray=true;
	}
	
	[JsonIgnore]
	public override int Rid {
		get {
			return 10;
		}
	}

	public override Json GetDebugData ()
	{
		Json debugData = new Json ();
		debugData.IsArray = true;
		
		debugData [0] = Rid;
		debugData [1] = 0;

        // dataStorage collects the payload. Each entry is either [id, quantity] or [id, [sub id,
        // quantity]].
        Json dataStorage = new Json();
        dataStorage.IsArray = true;

        Json expJson = new Json();
        expJson.IsArray = true;
        expJson[0] = 1; //jasonID EXP
        expJson[1] = 2000; //Quantity
        Json goldJson = new Json();
        goldJson.IsArray = true;
        goldJson[0] = 2; //jasonID FGold
        goldJson[1] = 2000000; //Quantity
        Json jewelJson = new Json();
        jewelJson.IsArray = true;
        jewelJson[0] = 3; //jasonID Jewel
        jewelJson[1] = 50; //Quantity
        Json staminaJson = new Json();
        staminaJson.IsArray = true;
        staminaJson[0] = 11; //jasonID Stamina
        staminaJson[1] = 2100; //Quantity

        Json gachaCoinJson = new Json();
        gachaCoinJson.IsArray = true;
        gachaCoinJson[0] = 12;
        gachaCoinJson[1] = 5; //Quantity
        
        Json vipJson = new Json();
        vipJson.IsArray = true;
        vipJson[0] = 19; //jasonID VIP
        vipJson[1] = 10; //Quantity

        Json MissionJson = new Json();
        MissionJson.IsArray = true;
        MissionJson[0] = 39; //jasonID Mission
        MissionJson[1] = 50; //Quantity

        // The first seven entries are placed by fixed index, so Count is 7 when the appends below
        // begin.
        dataStorage[0] = expJson;
        dataStorage[1] = goldJson;
        dataStorage[2] = jewelJson;
        dataStorage[3] = staminaJson;
        dataStorage[4] = gachaCoinJson;
        dataStorage[5] = vipJson;
        dataStorage[6] = MissionJson;
        // Writing at index Count adds one element at the end. Here Count is 7, so this entry lands
        // at 7 and the next one at 8.
        dataStorage[dataStorage.Count] = Json.Parse("[16,100]");//火球藥水
        // For type 25 the text becomes [25,[ 1,n]], where n is drawn from RandomEx.GetInt(10,
        // 2000). The counts therefore change on every call, and two debug replies differ.
        dataStorage[dataStorage.Count] = Json.Parse("[" + 25 + ",[ " + 1 + "," + RandomEx.GetInt(10, 2000) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 17 + ",[ " + 1 + "," + RandomEx.GetInt(10, 2000) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 17 + ",[ " + 2 + "," + RandomEx.GetInt(10, 2000) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 17 + ",[ " + 3 + "," + RandomEx.GetInt(10, 2000) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 17 + ",[ " + 4 + "," + RandomEx.GetInt(10, 2000) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 17 + ",[ " + 5 + "," + RandomEx.GetInt(10, 2000) + "]]");//Itme

        // Type 24 entries use sub IDs 101 to 104, each with a count drawn from GetInt(1, 10).
        dataStorage[dataStorage.Count] = Json.Parse("[" + 24 + ",[ " + 101 + "," + RandomEx.GetInt(1, 10) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 24 + ",[ " + 102 + "," + RandomEx.GetInt(1, 10) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 24 + ",[ " + 103 + "," + RandomEx.GetInt(1, 10) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 24 + ",[ " + 104 + "," + RandomEx.GetInt(1, 10) + "]]");//Itme

        // Type 27 uses sub IDs 1 to 4, each with a count drawn from GetInt(1, 1000).
        dataStorage[dataStorage.Count] = Json.Parse("[" + 27 + ",[ " + 1 + "," + RandomEx.GetInt(1, 1000) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 27 + ",[ " + 2 + "," + RandomEx.GetInt(1, 1000) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 27 + ",[ " + 3 + "," + RandomEx.GetInt(1, 1000) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 27 + ",[ " + 4 + "," + RandomEx.GetInt(1, 1000) + "]]");//Itme

        // For type 28 the upper bound grows with the sub ID: 200, 300 and 400 for sub IDs 1, 2 and
        // 3.
        dataStorage[dataStorage.Count] = Json.Parse("[" + 28 + ",[ " + 1 + "," + RandomEx.GetInt(1, 200) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 28 + ",[ " + 2 + "," + RandomEx.GetInt(1, 300) + "]]");//Itme
        dataStorage[dataStorage.Count] = Json.Parse("[" + 28 + ",[ " + 3 + "," + RandomEx.GetInt(1, 400) + "]]");//Itme

        // These two entries are fixed pairs and take no random counts.
        dataStorage[dataStorage.Count] = Json.Parse("[36,100]");
        dataStorage[dataStorage.Count] = Json.Parse("[43,10]");
        // Hero chips for two three-star heroes (one of them enough to assemble) and three-star common chips.
        dataStorage[dataStorage.Count] = Json.Parse("[35,[1101,10]]");
        dataStorage[dataStorage.Count] = Json.Parse("[35,[1102,6]]");
        dataStorage[dataStorage.Count] = Json.Parse("[33,[3,5]]");
        // Army chips of racial 1: step 1 chips for an unlock and enhancements, step 2 chips for an evolution.
        dataStorage[dataStorage.Count] = Json.Parse("[30,[11,50]]");
        dataStorage[dataStorage.Count] = Json.Parse("[30,[12,20]]");
        // Office skill levels [38, [point type, level]] for the five producing points.
        for (int i = 1; i <= 5; i++)
            dataStorage[dataStorage.Count] = Json.Parse("[38,[" + i + ",1]]");

        // The whole list becomes the third element, which keeps the [Rid, 0, payload] shape.
        debugData[2] = dataStorage;

        return debugData;
    }
}
