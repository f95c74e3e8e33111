/*
 * Produces a fake reply for request 116 that lists battle-report rows. Passing a Json list to the
 * constructor sends it as the value and sets the static Status116 flag, which switches
 * GetDebugData from 30 rows to 3 rows whose last field is fixed at 1. Passing null clears the
 * flag. The reply also carries fixed "n" and "t" numbers.
 */
using UnityEngine;
using Engine.Net;
using Common.Data;
using Common.Players;

namespace DebugModels {
	public class RID116Request : BaseRequestV2 {
		static bool Status116;
        public RID116Request(Json lists = null) {
			Status116 = false;
			if(lists != null) {
				Status116 = true;
                this.SingleValue = lists;
			}
        }

        [Newtonsoft.Json.JsonIgnore]
        public override int Rid { get { return 116; } }

        public override Json GetDebugData()
        {
            Json sendJson = new Json();
            sendJson.IsArray = true;
            sendJson[0] = this.Rid;
            sendJson[1] = 0;
            var jsonData = new Json();
			
			
			jsonData["n"] = 1;
			
            Json r = new Json();
			r.IsArray = true;
			if(!Status116) {
				for (int i = 0; i < 30; i++) {
				// Each row concatenates a fixed id, a numbered label, a RandHeroId value, a random
				// number, a two-digit string starting with 4, a TimerEx.Add time and two small
				// random values.
				r[i] = Json.Parse("[0001233,戰報機器人" + (i + 1) + "," + RandHeroId + "," + RandomEx.GetInt(10, 50) + "," + "4" + RandomEx.GetInt(1, 6) + "," + TimerEx.Add(RandomEx.GetInt(10, 50)) + "," + RandomEx.GetInt(0, 3) + "," + RandomEx.GetInt(0, 2) + "]");
				}
			}else {
				for (int i = 0; i < 3; i++) {
				r[i] = Json.Parse("[0001233,戰報new人" + (i + 1) + "," + RandHeroId + "," + RandomEx.GetInt(10, 50) + "," + "4" + RandomEx.GetInt(1, 6) + "," + TimerEx.Add(RandomEx.GetInt(10, 50)) + "," + RandomEx.GetInt(0, 3) + "," + 1 + "]");
				}
			}
            jsonData["r"] = r;
			jsonData["t"] = 10000;
            sendJson[2] = jsonData;
            return sendJson;
        }
		
		/// <summary>
		/// Joins four values into a digit string with a literal 0 in third place; for example, 3,
		/// 5, 0 and 2 give "3502".
		/// </summary>
		string RandHeroId { 
			get {
				var atk = RandomEx.GetInt(1, 5);
				return atk + RandomEx.GetInt(1, 6).ToString() + "0" + RandomEx.GetInt(1, 6).ToString();
			}
		}
    }
}
