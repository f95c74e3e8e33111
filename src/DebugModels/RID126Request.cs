/*
 * Builds request 126 from a host id, a type id and an amount, sent as a three-item array. When the
 * constructor receives a Json, GetDebugData returns it as the fake reply.
 */
using UnityEngine;
using Engine.Net;
using Common.Data;
using Common.Players;
using Engine.Utility;

namespace DebugModels {
	public class RID126Request : BaseRequestV2 {
		public RID126Request(string hostPlayerId, int nTypeID, int nAmount, Json fackDatas = null) {
			this.SingleValue = Json.Parse("[" + hostPlayerId + "," + nTypeID + "," + nAmount + "]");
			this.SingleValue.IsArray = true;
			if(fackDatas != null)
				FackData = fackDatas;
		}

        Json FackData;

		[Newtonsoft.Json.JsonIgnore]
		public override int Rid { get { return 126; } }

		public override Json GetDebugData() {
			// A supplied reply is returned unchanged, without the id and status header built
			// below.
			if(FackData != null)
				return FackData;

			var sendJson = new Json();
			sendJson.IsArray = true;
			sendJson[0] = this.Rid;
			sendJson[1] = 0;

			for (var i = 0; i < this.FackData.Count; i++) {
				sendJson[2] = Json.Parse("[[" + 28 + ",[[" + (string)this.FackData[i][0] + "," + (string)this.FackData[i][1] + "]]]");
			}
			
			return sendJson;
		}
	}
}
