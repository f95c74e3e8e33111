/*
 * Builds request 180, which sends a stage id, a sub-stage index and team data as a three-slot
 * array. It also supplies a canned PVE battle setup for debug replies. GetTestBattleData is public
 * and static, so request 186 reuses it and adds a restore key to the object it returns.
 */
using Engine.Net;

namespace Battle.View
{
    public class RID180Request : BaseRequestV2
    {
        public RID180Request(int stageId, int subStageIndex, Json battleTeamData)
            : base()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = stageId;
            js[1] = subStageIndex;
            js[2] = battleTeamData;
            SingleValue = js;
        }

        public override int Rid
        {
            get
            {
                return 180;
            }
        }
        public override Json GetDebugData()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = Rid;
            js[1] = 0;
            js[2] = GetTestBattleData();
            return js;

        }

        /// <summary>
        /// Assembles the object that the debug reply places in slot 2, with the keys type, i,
        /// monster, team, seed and pay. Every container is created anew on each call, so a caller
        /// may add or overwrite keys without affecting later calls.
        /// </summary>
        public static Json GetTestBattleData()
        {
            // Id
            Json id = Json.Parse("[101101,101101,0]");

            // 怪物
            Json monsterList = new Json();
            monsterList.IsArray = true;

            // Writing at index Count appends to the array. One entry is appended here, so "s"
            // holds a one-element list with three monster rows.
            monsterList[monsterList.Count] = Json.Parse("{\"i\":1011002 ,\"t\":0 ,\"m\": [ [ 302263, 3 ], [ 102115, 1 ], [ 102115, 1 ] ] }");
            Json monsterAllList = new Json();
            monsterAllList["s"] = monsterList;

            // 隊伍
            Json hero = new Json();
            hero.IsArray = true;
			// Each hero row starts with a job id taken from the JobType enum's integer value. The
			// last field runs from 1001 to 1005, and those are the same numbers used as keys in
			// the "a" object below.
			hero[0] = Json.Parse("[" + (int)JobType.Magician_3303 + ",1,1,0,0,0,0,0,0,1001]");
			hero[1] = Json.Parse("[" + (int)JobType.Magician_3303 + ",1,1,0,0,0,0,0,0,1002]");
			hero[2] = Json.Parse("[" + (int)JobType.Knight_3402 + ",1,1,0,0,0,0,0,0,1003]");
			hero[3] = Json.Parse("[" + (int)JobType.Knight_3402 + ",1,1,0,0,0,0,0,0,1004]");
			hero[4] = Json.Parse("["+(int)JobType.Knight_3402+",1,1,0,0,0,0,0,0,1005]");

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
            // The type is taken from BattleType.PVE here, while request 181's test data writes a
            // literal 1.
            battleTeamData["type"] = (int)BattleType.PVE;
            battleTeamData["i"] = id;
            battleTeamData["monster"] = monsterAllList;
            battleTeamData["team"] = teamList;
            battleTeamData["seed"] = 321;

            battleTeamData["pay"] = Json.Parse("[[24, [101, -1]]]");

            return battleTeamData;
        }
    }
}
