/*
 * Builds a canned reply for request 115 whose status depends on the constructor flag. The payload
 * holds a fixed user row, nine random unit rows, an empty buff array and fixed numbers.
 */
using UnityEngine;
using System;
using Engine.Net;
using Common.Data;
using Common.Players;

namespace DebugModels {
	public class RID115Request : BaseRequestV2 {
		static bool requestType;
		public RID115Request(bool type = true) {
			this.SingleValue = Convert.ToInt16(type);
			requestType = type;
		}

		[Newtonsoft.Json.JsonIgnore]
		public override int Rid { get { return 115; } }
		
		public override Json GetDebugData() {
			var sendJson = new Json();
			sendJson.IsArray = true;
			sendJson[0] = this.Rid;
			// A false flag gives status 11. A true flag gives 0 and, as a side effect, sets
			// RID111Request.DebugStep to FIGHTING.
			if(!requestType) {
			sendJson[1] = 11;
			} else {
			sendJson[1] = 0;
			RID111Request.DebugStep = CrossStep.FIGHTING;
			}
			var jsonData = new Json();
			jsonData["a"] = 1;
			jsonData["u"] = Json.Parse("[0001233,別問我是誰,3101,25,120,10,1500]");
			jsonData["d"] = GetDebuData();
			jsonData["b"] = GetBuffDebugData();
			jsonData["r"] = 12;
			sendJson[2] = jsonData;
			return sendJson;
		}

		private Json GetDebuData() {
			var json = new Json();
			json.IsArray = true;
			for (var i = 0; i < 9; i++) {
				// The first field joins four values into one digit string; for example, 2, 3, a
				// literal 0 and 4 give 2304.
				json[i] = Json.Parse("[" + RandomEx.GetInt(1, 4) + RandomEx.GetInt(1, 5) + "0" + RandomEx.GetInt(1, 5) + ",1,1,0,0,0,0,0,0,1001]");
			}

			return json;
		}

		private Json GetBuffDebugData() {
			var json = new Json();
			json.IsArray = true;
			return json;
		}

	}
}
