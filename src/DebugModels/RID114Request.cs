/*
 * Builds a canned reply for request 114: an array holding the request id, a zero and an object
 * whose "r" lists 200 randomly generated rank rows and whose "s" repeats the last of them. The
 * constructor keeps the update type both as the sent value and to pick the row label.
 */
using UnityEngine;
using Engine.Net;
using Common.Data;
using Common.Players;

namespace DebugModels {
	public class RID114Request : BaseRequestV2 {
        private CrossRankUpdateType _debugType;

        public RID114Request(CrossRankUpdateType type) {
            this.SingleValue = (int)type;
            _debugType = type;
        }
		
		[Newtonsoft.Json.JsonIgnore]
		public override int Rid { get { return 114; } }

        public override Json GetDebugData()
        {
            Json sendJson = new Json();
            sendJson.IsArray = true;
            sendJson[0] = this.Rid;
            sendJson[1] = 0;
            var jsonData = new Json();

            int count = 200;
            // Any type other than USER gets the first label.
            var rankName = _debugType != CrossRankUpdateType.USER ? "總排名機器人" : "個人排名機器人";
            var r = new Json();
            for (var i = 0; i < count; i++) {
                // The fifth field is the 1-based rank i+1, and the sixth falls as i grows; for
                // example, i=2 with a random step of 20 gives 10000-40=9960.
                var item = Json.Parse("[" + RandomEx.GetInt(10000, 20000) + "," + rankName + (i + 1) + "," + (1100 + RandomEx.GetInt(1, 5)) + "," + RandomEx.GetInt(1, 50) + "," + (i + 1) + "," + (10000 - (i * RandomEx.GetInt(10, 50))) + "," + (1000 - (i * RandomEx.GetInt(10, 50)) + (1500 + i)) + "]");
                r.AddItem(item);
            }

            jsonData["r"] = r;
            jsonData["s"] = r[count - 1];

            sendJson[2] = jsonData;

            return sendJson;
        }
    }
}
