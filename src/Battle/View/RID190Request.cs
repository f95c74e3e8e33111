/*
 * Builds request 190, which sends a battle result type, star data, optional runaway data and
 * handles as an array. GetTestResult assembles a fake settlement whose amounts are drawn at
 * random. GetDebugData then overwrites that settlement's type with the type actually sent.
 */
using Engine.Net;

namespace Battle.View
{
    public class RID190Request : BaseRequestV2<RID190Result>
    {
        public RID190Request(BattleResultType resultType, Json starData, Json runawayData, Json handles)
            : base()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = (int)resultType;
            js[1] = starData;
            // When runawayData is null, index 2 is skipped but the handles still go to index 3, so
            // their position is the same either way.
            if (runawayData != null)
            {
                js[2] = runawayData;
            }
            js[3] = handles;
            SingleValue = js;
        }

        public override int Rid
        {
            get { return 190; }
        }

        public override Json GetDebugData()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = Rid;
            js[1] = 0;
            js[2] = GetTestResult();
            // The server settles the result the battle sent.
            js[2]["type"] = SingleValue[0];

            return js;
        }

        /// <summary>
        /// Each call draws new amounts from RandomEx.GetInt(5000, 10000), so successive debug
        /// replies differ.
        /// </summary>
        public static Json GetTestResult()
        {
            Json starResult = new Json();
            starResult.IsArray = true;
            starResult[0] = 0;
            starResult[1] = 0;
            starResult[2] = 0;
            
            Json handles = new Json();
            handles.IsArray = true;
            // Each handle row pairs an index, 1 or 2, with a list of [14, [id, amount]] entries.
            // The text is concatenated first and then parsed.
            handles[handles.Count] = Json.Parse("[1, [ [" + 14 + ",[ " + 11 + "," + RandomEx.GetInt(5000, 10000) + "]] ] ]");
            handles[handles.Count] = Json.Parse("[2, [ [" + 14 + ",[ " + 12 + "," + RandomEx.GetInt(5000, 10000) + "]] ] ]");

            Json starData = new Json();
            starData.IsArray = true;
            starData[starData.Count] = Json.Parse("[" + 14 + ",[ " + 11 + "," + RandomEx.GetInt(5000, 10000) + "]]");
            starData[starData.Count] = Json.Parse("[" + 14 + ",[ " + 12 + "," + RandomEx.GetInt(5000, 10000) + "]]");
            // The third star entry uses fixed numbers instead of a random amount.
            starData[starData.Count] = Json.Parse("[" + 31 + ",[ " + 1201 + "," + 1 + "]]");

            Json data = new Json();
            // GetDebugData always replaces this 1. Only code that calls GetTestResult directly
            // keeps it.
            data["type"] = 1;
            data["m"] = Json.Parse("[ [1, 2300] ]");
            data["e"] = Json.Parse("[ [11, 200] ]");
            data["lv"] = 100;
            data["s"] = starResult;
            data["t"] = handles;
            data["b"] = starData;


            // 招募的卡牌欄位
            data["f"] = Json.Parse("[ [ [[1501,50,5,0,0,0,5,1,0,1001,0],[1,1],[]],\"cccc\",\"6\",10,2572572,1,200000472,\"11\",\"170\"], [[16, 10]] ]");

            return data;
        }
    }
}
