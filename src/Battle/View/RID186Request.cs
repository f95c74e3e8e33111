/*
 * Builds request 186, which can send a seed as the only array element. It fakes a reply by taking
 * request 180's test battle data and adding a restore object whose type is 0.
 */
using Engine.Net;

namespace Battle.View
{
    public class RID186Request : BaseRequestV2
    {
        /// <summary>
        /// 還原戰鬥用，第一個陣列是0，其他陣列照正常開戰送的
        /// </summary>
        public RID186Request()
            : base()
        {
        }

        /// <summary>
        /// This constructor stores [seed] as the payload, while the parameterless one sets no
        /// payload here.
        /// </summary>
        public RID186Request(ulong seed)
            : base()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = seed;
            SingleValue = js;
        }

        public override int Rid
        {
            get { return 186; }
        }

        public override Json GetDebugData()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = Rid;
            js[1] = 0;
            js[2] = GetTestBattleDataWithRestore();
            return js;
        }

        private Json GetTestBattleDataWithRestore()
        {
            Json battleTeamData = RID180Request.GetTestBattleData();
            battleTeamData["restore"] = Json.Parse("{\"type\":0}");
            return battleTeamData;
        }
    }
}
