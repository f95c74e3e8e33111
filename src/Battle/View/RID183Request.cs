/*
 * Builds request 183, which sends the caller's team data as the only array element. Its debug
 * reply is request 181's test data with only the type changed.
 */
using Engine.Net;

namespace Battle.View
{
	/// <summary> 要塞PVP啟動 </summary>
    public class RID183Request : BaseRequestV2
    {
		public RID183Request(Json battleTeamData)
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
                return 183;
            }
        }

        public override Json GetDebugData()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = Rid;
            js[1] = 0;
            js[2] = GetTestPVPCitadelBattleData();
            return js;
        }

        private Json GetTestPVPCitadelBattleData()
        {
            // A new object comes back from each call, so changing its type here leaves request
            // 181's own debug data at 1.
            Json battleTeamData = RID181Request.GetTestPVPBattleData();
			// 戰鬥類型(type)：1是PVP， 2是PVE組隊戰鬥， 3是要塞PVP戰鬥
			battleTeamData["type"] = 3;
            return battleTeamData;
        }
    }
}
