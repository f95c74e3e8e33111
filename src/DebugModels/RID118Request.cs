/*
 * Builds a fake reply for request 118 holding two team entries. Each slot reads the
 * GetSingleTeamInfo property again, so both entries are built fresh with their own random values.
 * Each entry pairs an eight-value random status array with a team object: five rows under "a",
 * nine under "d", an empty buff array, a two-item array under "f" and "w" fixed at 1. The id given
 * to the constructor is only sent and is not used when building the reply.
 */
using UnityEngine;
using Engine.Net;
using Common.Data;
using Common.Players;

namespace DebugModels {
	public class RID118Request : BaseRequestV2 {
		static bool requestType;
		public RID118Request(string id) {
			this.SingleValue = id;
		}

		[Newtonsoft.Json.JsonIgnore]
		public override int Rid { get { return 118; } }
		
		public override Json GetDebugData() {
			var sendJson = new Json();
			sendJson.IsArray = true;
			sendJson[0] = this.Rid;
			sendJson[1] = 0;
			var jsonData = new Json();
			jsonData[0] = GetSingleTeamInfo;
			jsonData[1] = GetSingleTeamInfo;
			sendJson[2] = jsonData;
			return sendJson;
		}
		private Json GetSingleTeamInfo {
			get {
				var jsonData = new Json();
				jsonData["b"] = GetBattleStatus;
				jsonData["c"] = GetTeam;
				return jsonData;
			}
		}
		private Json GetTeam {
			get {
				var jsonData = new Json();
				jsonData["a"] = GetDebuData(true);
				jsonData["d"] = GetDebuData(false);
				jsonData["b"] = GetBuffDebugData();
				jsonData["f"] = GetFirnedData();
				jsonData["w"] = 1;
				return jsonData;
			}
		}
		private Json GetFirnedData() {
			var json = new Json();
			json.IsArray = true;
			json[0] = Json.Parse("[" + RandomEx.GetInt(1, 4) + RandomEx.GetInt(1, 5) + "0" + RandomEx.GetInt(1, 5) + ",1,1,0,0,0,0,0,0,1001]");
			// The second entry is a fixed pair, not a unit row like the first.
			json[1] = Json.Parse("[1,5]");
			return json;
		}

		private Json GetBattleStatus {
			get {
				var json = new Json();
				json[0] =  RandomEx.GetInt(1, 121);
				json[1] = RandomEx.GetInt(0, 2);
				json[2] = RandomEx.GetInt(3, 6);
				json[3] = RandomEx.GetInt(10, 51);
				json[4] = RandomEx.GetInt(1, 101);
				json[5] = RandomEx.GetInt(0, 2);
				json[6] = RandomEx.GetInt(-100, 100);
				json[7] = RandomEx.GetInt(1, 121);
				return json;
			}
		}

		private Json GetDebuData(bool status) {
			var json = new Json();
			json.IsArray = true;
			// True builds the five-row "a" list and false the nine-row "d" list.
			var counts = status ? 5 : 9;
			for (var i = 0; i < counts; i++) {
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
