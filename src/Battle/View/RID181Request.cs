/*
 * Builds request 181, which wraps the caller's team data as the only element of an array, and
 * supplies a canned battle setup for debug replies. GetTestPVPBattleData is public and static, and
 * request 183 reuses it with the type overwritten. Building the debug reply also sets the static
 * RID111Request.DebugStep to NORMAL. Any code that reads that static afterwards sees the change.
 */
using Engine.Net;

namespace Battle.View
{
    public class RID181Request : BaseRequestV2
    {
        public RID181Request(Json battleTeamData)
            : base()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = battleTeamData;
            SingleValue = js;
        }

        public override int Rid
        {
            get 
            { 
                return 181;
            }
        }

        public override Json GetDebugData()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = Rid;
            js[1] = 0;
            js[2] = GetTestPVPBattleData();
            RID111Request.DebugStep = CrossStep.NORMAL;
            return js;
        }

        public static Json GetTestPVPBattleData()
        {
            // The id here is a one-element string array, not the three-number id used in request
            // 180's test data.
            Json id = Json.Parse("[\"殺殺殺\"]");
            // 怪物
            Json monsterList = new Json();
            monsterList.IsArray = true;
            // Monster data here uses a "pt" key and four-field rows whose third field is a nested
            // array. Request 180 uses "i"/"t" keys and two-field rows instead.
            monsterList[monsterList.Count] = Json.Parse("{\"pt\":10 ,\"m\": [ [ 1, 2, [3101,50,5,0,0,0,1,1,0,1001,0], 3 ], [ 3, 3, [3101,50,5,0,0,0,1,1,0,1001,0], 1 ], [ 6, 2, [3101,50,5,0,0,0,1,1,0,1001,0], 1 ] ] }");
            Json monsterAllList = new Json();
            monsterAllList["s"] = monsterList;

            // 隊伍
            Json hero = new Json();
            hero.IsArray = true;
            hero[0] = Json.Parse("["+(int)JobType.Magician_3303+",1,1,0,0,0,0,0,0,1001]");
            hero[1] = Json.Parse("[" + (int)JobType.Magician_3303 + ",1,1,0,0,0,0,0,0,1002]");
            hero[2] = Json.Parse("[" + (int)JobType.Knight_3402 + ",1,1,0,0,0,0,0,0,1003]");
            hero[3] = Json.Parse("[" + (int)JobType.Knight_3402 + ",1,1,0,0,0,0,0,0,1004]");
            hero[4] = Json.Parse("[" + (int)JobType.Knight_3402 + ",1,1,0,0,0,0,0,0,1005]");

            Json testAtStarTeam = new Json();
            testAtStarTeam["1001"] = Json.Parse("[3,10]");
            testAtStarTeam["1002"] = Json.Parse("[2,10]");
            testAtStarTeam["1003"] = Json.Parse("[2,10]");
            testAtStarTeam["1004"] = Json.Parse("[2,10]");
            testAtStarTeam["1005"] = Json.Parse("[2,10]");

            Json teamList = new Json();
            teamList["h"] = hero;
            teamList["a"] = testAtStarTeam;
            teamList["f"] = Json.Parse("[[3303,50,5,0,0,0,1,1,0,1001,0],[1,1],[]]");
            teamList["buf"] = Json.Parse("[[32, [1, 10]], [32, [2, 10]], [32, [3, 10]]]");

            Json battleTeamData = new Json();
            battleTeamData["i"] = id;
            battleTeamData["monster"] = monsterAllList;
            battleTeamData["team"] = teamList;
            battleTeamData["seed"] = 321;
            // A literal 1 is written here. Request 183 overwrites this key with 3. Unlike request
            // 180's test data, no "pay" key is set.
            battleTeamData["type"] = 1;

            return battleTeamData;
        }
    }
}
