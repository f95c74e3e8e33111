/*
 * Keeps a per-slot cache of PlayerDB objects next to the base team's player-id and tech-id JSON,
 * so a team can be edited on separate objects instead of the stored players. The constructor fills
 * the cache from PlayerId. SetPlayerHero and SetPlayerTecArmy first forward to the base class and
 * then keep the cache in step. GetPlayerFromTempData reads through the cache and falls back to the
 * stored player, and Update reconciles the whole cache with the current JSON.
 */
using System;
using System.Collections.Generic;
using static Common.Data.PBDatas;
using Common.Players;
using UniLinq;

public class EditTempTeamData : PlayerTeamData {

	public EditTempTeamData(Json heros, Json tecIDs) : base(heros, tecIDs) { 
		// Kept so Update can copy each slot's tech id onto its cached PlayerDB.
		TecId = tecIDs;
		PlayerList = new Dictionary<int, PlayerDB>();
		foreach ( var p in PlayerId) {
			// Ids with no stored record are skipped, so a slot can be missing from PlayerList.
			var db = PlayerData.GetPlayerByPlayerId((string)p.Value);
			if (db == null) {
				continue;
			}
			// Re-parsing the text of the stored data gives the cached PlayerDB its own Json object
			// instead of the stored one.
			var json = Json.Parse(db.DBData.ToString());
			// JSON keys are slot orders and are converted to the int keys of PlayerList.
			PlayerList.Add(Convert.ToInt32(p.Key),new PlayerDB(p.Value.StringValue,json));
		}
	}
		
	public Dictionary<int,PlayerDB> PlayerList;

	public string OnClickTempChangePid { get; set; }
	public int OnClickTempChangeTecID { get; set; }

	public PlayerDB GetPlayerFromTempData(string pid) {
		var originDB = PlayerData.GetPlayerByPlayerId(pid);
		if (PlayerList == null) {
			return originDB;
		}
		// When several slots hold the same pid, only the first match is returned.
		var list = PlayerList.Where(c => c.Value.PlayerId == pid).ToList();
		if (list.Count > 0) {
			originDB = list[0].Value;
		}
		return originDB;
	}

	public override void SetPlayerHero(int order, string playerId) {
		base.SetPlayerHero(order, playerId);
		// The slot is rebuilt only when it is missing, null or holds another player, so setting
		// the same player again keeps its cached edits, such as its tech id.
		if (!PlayerList.ContainsKey(order) || PlayerList[order] == null || PlayerList[order].PlayerId != playerId) {
			var db = PlayerData.GetPlayerByPlayerId(playerId);
			if (db == null) {
				return;
			}
			var json = Json.Parse(db.DBData.ToString());
			if (!PlayerList.ContainsKey(order)) {
				PlayerList.Add(order, new PlayerDB(playerId, json));
			} else {
				PlayerList[order] = new PlayerDB(playerId, json);
			}
		}
	}

	public override void SetPlayerTecArmy(int order, int tecID) {
		base.SetPlayerTecArmy(order, tecID);
		if (PlayerList.ContainsKey(order) && PlayerList[order] != null) {
			// Slots with no cached player are left alone.
			PlayerList[order].PlayerTecID = tecID;      
		} 
	}

	void Update() {
		int index;
		foreach (var pair in PlayerId) {
			index = Convert.ToInt32(pair.Key);
			if (!PlayerList.ContainsKey(index) || PlayerList[index] == null || PlayerList[index].PlayerId != (string)pair.Value) {
				var db = PlayerData.GetPlayerByPlayerId((string)pair.Value);
				if (db == null) {
					continue;
				}
				var j2 = Json.Parse(db.DBData.ToString());
				if (!PlayerList.ContainsKey(index)) {
					PlayerList.Add(Convert.ToInt32(pair.Key), new PlayerDB(pair.Value.StringValue, j2));
				} else {
					PlayerList[index] = new PlayerDB((string)pair.Value, j2);
				}		
			}            
		}
		foreach (var pair in TecId) {
			index = Convert.ToInt32(pair.Key);
			if (PlayerList[index] == null) {
				continue;
			}
			// Each tech id is cast to int before it is compared with the cached one.
			if (PlayerList[index].PlayerTecID != (int)pair.Value) {
				PlayerList[index].PlayerTecID = (int)pair.Value;
			}            
		}
	}
}
