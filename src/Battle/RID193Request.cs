/*
 * Builds request 193 with the same five-slot payload layout as request 191. Its reply is read into
 * RID193Result.
 */
using Engine.Net;

namespace Battle
{
    public class RID193Request : BaseRequestV2<RID193Result>
    {
        public RID193Request(BattleResultType resultType, int killMonsterNum, int nowRound, int remainHp, Json handles)
            : base()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = (int)resultType;
            js[1] = killMonsterNum;
            js[2] = nowRound;
            js[3] = remainHp;
            js[4] = handles;
            SingleValue = js;
        }

        public override int Rid
        {
            get { return 193; }
        }

        public override Json GetDebugData()
        {
            Json result = new Json();
            // Unlike request 191's debug reply, this one echoes the type, kills and round from the
            // sent array. Only HP is fixed at 60, and no score key is written.
            result["type"] = SingleValue[0];
            result["k"] = SingleValue[1];
            result["r"] = SingleValue[2];
            result["hp"] = 60;
            Json js = new Json();
            js.IsArray = true;
            js[0] = Rid;
            js[1] = 0;
            js[2] = result;

            return js;
        }
    }
}
