/*
 * Builds request 184, which sends only the battle type. It fakes a full battle setup reply inline
 * rather than through a shared helper.
 */
using Engine.Net;

namespace Battle.View
{
    /// <summary> 手機產生的主線關卡隨機種子 </summary>
    public class RID184Request : BaseRequestV2
    {
        public RID184Request(BattleType type) : base()
		{
			Json js = new Json ();
			js.IsArray = true;
            js [0] = (int)type;
			SingleValue = js;
        }

        public override int Rid
        {
            get
            {
                return 184;
            }
        }

        public override Json GetDebugData()
        {
            Json id = Json.Parse("[ 1001, 10011 ]");
            // 怪物
            Json monsterList = new Json();
            monsterList.IsArray = true;
            monsterList[monsterList.Count] = Json.Parse("{\"i\":100111 ,\"t\":0 ,\"m\": [ [ 1101, 3 ], [ 1102, 1 ] ] }");
            Json monsterAllList = new Json();
            monsterAllList["s"] = monsterList;

            // 隊伍
            Json hero = new Json();
            hero.IsArray = true;
            // The first two job ids come from JobType. The other three are written as raw numbers.
            hero[0] = Json.Parse("[" + (int)JobType.ChuUnKi_1201 + ",1,1,0,0,0,0,0,0,1001]");
            hero[1] = Json.Parse("[" + (int)JobType.GamerBoy_2202 + ",1,1,0,0,0,0,0,0,1002]");
            hero[2] = Json.Parse("[" + 3203 + ",1,1,0,0,0,0,0,0,1003]");
            hero[3] = Json.Parse("[" + 4204 + ",1,1,0,0,0,0,0,0,1004]");
            hero[4] = Json.Parse("[" + 4205 + ",1,1,0,0,0,0,0,0,1005]");

            Json testAtStarTeam = new Json();
            testAtStarTeam["1001"] = Json.Parse("[3,10]");
            testAtStarTeam["1002"] = Json.Parse("[2,10]");
            testAtStarTeam["1003"] = Json.Parse("[2,10]");
            testAtStarTeam["1004"] = Json.Parse("[2,10]");
            testAtStarTeam["1005"] = Json.Parse("[2,10]");

            Json teamList = new Json();
            teamList["h"] = hero;
            teamList["a"] = testAtStarTeam;
            // The "f" entry has the same shape as in requests 180 and 181 but starts with 1501 and
            // has 5 in its seventh field.
            teamList["f"] = Json.Parse("[[1501,50,5,0,0,0,5,1,0,1001,0],[1,1],[]]");
            teamList["buf"] = Json.Parse("[[32, [1, 10]], [32, [2, 10]], [32, [3, 10]]]");

            Json battleTeamData = new Json();
            // SingleValue[0] is the int the constructor wrote, so the reply's type always matches
            // the argument passed in.
            battleTeamData["type"] = SingleValue[0];
            battleTeamData["i"] = id;
            battleTeamData["monster"] = monsterAllList;
            battleTeamData["team"] = teamList;
            // This seed is 123, while the test setups of requests 180 and 181 use 321.
            battleTeamData["seed"] = 123;
            battleTeamData["pay"] = Json.Parse("[[24, [101, -1]]]");// 資源使用

            Json result = new Json();
            result.IsArray = true;
            result[0] = Rid;
            result[1] = 0;
            result[2] = battleTeamData;
            return result;
        }
    }
}
