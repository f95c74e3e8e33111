/*
 * Simulates the reply to request 120, which merges material units into a host. GetDebugData looks
 * up the host and materials in local player data and counts the breaks the materials grant. It
 * then copies the host's stored record, raises its break and, below the rebirth cap, resets its
 * level and raises its rebirth. Resources from GetCommonResource go under "c", the break count
 * under "r" and the host under "h".
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Engine.Net;

namespace DebugModels
{
    public class RID120Request : BaseRequestV2
    {
        public RID120Request(string hostPlayerId, List<string> lists, int rate)
        {
            HostPlayerId = hostPlayerId;
            SacrificePlayerId = lists;
            EvoRate = rate;

            Json param = new Json();
            param.IsArray = true;
            param[0] = hostPlayerId;
            param[1] = lists;
            this.SingleValue = param;
        }

        [Newtonsoft.Json.JsonIgnore]
        public override int Rid { get { return 120; } }


        public string HostPlayerId { get; set; }
        public List<string> SacrificePlayerId { get; set; }
        int EvoRate { get; set; }

        public override Json GetDebugData()
        {
            Json sendJson = new Json();
            sendJson.IsArray = true;
            sendJson[0] = this.Rid;
            sendJson[1] = 0;
            // Each material of the host's card, or god beast, breaks the host once, up to its star.
            var hostPlayer = Common.Data.PBDatas.PlayerData.GetPlayerByPlayerId(HostPlayerId);
            int breaks = 0;
            foreach (var id in SacrificePlayerId)
            {
                var material = Common.Data.PBDatas.PlayerData.GetPlayerByPlayerId(id);
                if (material.CardId == hostPlayer.CardId || material.Kind == PlayerKind.GODBEAST)
                    breaks++;
            }
            // Breaks are capped at the remaining star headroom; for example, a 5-star host with 3
            // breaks and 4 matching materials gains only 2.
            breaks = Math.Min(breaks, hostPlayer.Star - hostPlayer.Break);
            // Parsing the stored record's text yields a separate Json, so editing it leaves
            // AllPlayers as it was.
            Json host = Json.Parse(Common.Data.PBDatas.PlayerData.AllPlayers[HostPlayerId].ToString());
            host[(int)PlayerAbility.BREAK] = hostPlayer.Break + breaks;
            // Below its rebirth cap the host is also reborn at level 1; at the cap only the break is applied.
            if (hostPlayer.Born < Common.Settings.PBSettingsV3.Fixed.GetEvolutionMaxBornLv(hostPlayer.Star))
            {
                host[(int)PlayerAbility.Lv] = 1;
                host[(int)PlayerAbility.Born] = hostPlayer.Born + 1;
            }
            sendJson[2] = new Dictionary<string, object>()
            {
                { "r", breaks },
                { "h", host },
                { "c", GetCommonResource() },
            };

            return sendJson;
        }

        bool GetEvoResult()
        {
            if (EvoRate >= 100)
                return true;
            int randomRate = RandomEx.GetInt(1, 100);
            if (randomRate >= (100 - EvoRate))
                return true;
            return false;
        }

        Json GetCommonResource()
        {
            Json commonResource = new Json();
            Json consumResource = new Json();
            consumResource.IsArray = true;
            consumResource[0] = 2;
            // The first entry has type 2 and an amount of minus the evolution cost at the host's
            // rebirth level times the material count; for example, a cost of 500 with 3 materials
            // gives -1500.
            consumResource[1] = -(Common.Settings.PBSettingsV3.Fixed.GetEvolutionCost(Common.Data.PBDatas.PlayerData.GetPlayerByPlayerId(HostPlayerId).Born) * SacrificePlayerId.Count);
            commonResource[0] = consumResource;

            var hostPlayer = Common.Data.PBDatas.PlayerData.GetPlayerByPlayerId(HostPlayerId);
            // Combines attribute and rebirth level; for example, attribute 3 at rebirth 2 gives
            // 32.
            int itemType = (int)hostPlayer.Attribute * 10 + hostPlayer.Born;

            var targetItemByType = new Json();

            List<Json> ConsumableItems = Common.Resource.PBResource.GetItemsJsonFromConsumable(itemType);

            for (var i = 0; i < ConsumableItems.Count; i++)
            {
                // Each consumable row is reshaped to [type,[id,amount]], so the loop below can
                // read the amount at item[1][1].
                targetItemByType[i] = Json.Parse("[" + (string)ConsumableItems[i][0] + ",[" + (string)ConsumableItems[i][1] + "," + (string)ConsumableItems[i][2] + "]]");
            }
            var resultDictionary = new Dictionary<string, Json>();
            foreach (var kvp in targetItemByType)
            {
                var item = kvp.Value;
                // Rounds up star × Fixed[62] × amount; for example, 5 stars, a setting of 0.5 and
                // an amount of 3 give ceil(7.5)=8.
                var cost = Convert.ToInt32(Math.Ceiling(hostPlayer.Star * Common.Settings.PBSettingsV3.Fixed[62].Value * (int)item[1][1]));

                // Appending at Count places each cost after the entry at index 0.
                commonResource[commonResource.Count] = Json.Parse("[" + (string)item[0] + ",[" + (string)item[1][0] + "," + -cost + "]]");
            }

            return commonResource;
        }
    }
}
