/*
 * Returns a fixed reply for request 119, chosen by the constructor's type, which is kept in a
 * static field. Type 0 gives a flat five-number array; any other type gives an object with
 * constant nested arrays under "r" and "k".
 */
using UnityEngine;
using Engine.Net;
using Common.Data;
using Common.Players;

namespace DebugModels {
	public class RID119Request : BaseRequestV2 {
		static int requestType;
		public RID119Request(int type = 0) {
			this.SingleValue = type;
			requestType = type;
		}

		[Newtonsoft.Json.JsonIgnore]
		public override int Rid { get { return 119; } }
		
		public override Json GetDebugData() {
			var sendJson = new Json();
			sendJson.IsArray = true;
			sendJson[0] = this.Rid;
			sendJson[1] = 0;
			var jsonData = new Json();

			if (requestType == 0) {
				jsonData = Json.Parse("[45,2101,3101,2102,3101]");
			} else {
				jsonData["r"] = Json.Parse("[[5,[410548654,[3101,1,1,0,0,0,0,0,0,1101] ] ],[1,20],[31,[1101,3]],[31,[1101,1]],[31,[1101,5]]]");
				jsonData["k"] = Json.Parse("[[12,5]]");
			}
			sendJson[2] = jsonData;
			return sendJson;
		}
	}
}
