/*
 * Builds request 191, which sends a battle outcome as a five-slot array: result type, monsters
 * killed, current round, remaining HP and handles. The response is read into an RID191Result. Its
 * read-only properties are filled by write-only Json setters tagged with the short keys "type",
 * "k", "r", "hp" and "s".
 */
using Engine.Net;

namespace Battle
{
    public class RID191Request : BaseRequestV2<RID191Result>
    {
        public RID191Request(BattleResultType resultType, int killMonsterNum, int nowRound, int remainHp, Json handles)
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
            get { return 191; }
        }

        public override Json GetDebugData()
        {
            Json result = new Json();
            // Only the result type is echoed from the sent array. Kills 3, round 15, HP 60 and
            // score 100 are fixed, whatever was sent.
            result["type"] = SingleValue[0];
            result["k"] = 3;
            result["r"] = 15;
            result["hp"] = 60;
            result["s"] = 100;
            Json js = new Json();
            js.IsArray = true;
            js[0] = Rid;
            js[1] = 0;
            js[2] = result;

            return js;
        }
    }
    
    public class RID191Result
    {

        public RID191Result() { }

        public BattleResultType Type { get; private set; }

        [JsonName("type")]
        public Json TypeResult
        {
            // The Json value is cast to int first and then to the enum. An int with no matching
            // enum member is kept as is rather than rejected.
            set { Type = (BattleResultType)(int)value; }
        }

        public int KillMonsterNum { get; private set; }

        [JsonName("k")]
        public Json KillMonsterNumResult
        {
            // Each setter copies only the integer value out of the Json, so the property holds a
            // plain int after parsing.
            set { KillMonsterNum = value.IntValue; }
        }

        public int RoundNum { get; private set; }

        [JsonName("r")]
        public Json RoundNumResult
        {
            set { RoundNum = value.IntValue; }
        }

        public int RemainHp { get; private set; }

        [JsonName("hp")]
        public Json RemainHpResult
        {
            set { RemainHp = value.IntValue; }
        }

        public int Score { get; private set; }

        [JsonName("s")]
        public Json ScoreResult
        {
            set { Score = value.IntValue; }
        }
    }
}
