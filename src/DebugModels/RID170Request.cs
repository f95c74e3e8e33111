/*
 * Fakes the reply to request 170, which draws Num cards from pack Pack. GetDebugData returns an
 * object whose "pay" holds the price taken from the pack's MallDB record and whose "normal" lists
 * Num card entries. Each card entry gets an id from GetPID that is not already in AllPIDs.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine.Net;
using Common.Data;
using Common.Players;
using Common.Mall;


namespace DebugModels
{
    public class RID170Request : BaseRequestV2
    {
        public RID170Request(int pack, int num)
        {
            Pack = pack;
            Num = num;
            Json param = new Json();
            param.IsArray = true;
            param[0] = pack;
            param[1] = num;
            this.SingleValue = param;
        }

        [Newtonsoft.Json.JsonIgnore]
        public override int Rid { get { return 170; } }

        public int Pack { get; set; }
        public int Num { get; set; }

        public override Json GetDebugData()
        {
            Json sendJson = new Json();
            sendJson.IsArray = true;
            sendJson[0] = this.Rid;
            sendJson[1] = 0;

            sendJson[2] = (Json)new Dictionary<string, object>
                {
                    { "pay", GetPackPay()},
                    { "normal", GetCardList()}
                };

            return sendJson;
        }
        private Json GetPackPay()
        {
            var mallData = new MallDB(this.Pack, -1, false);
            Json gachaPay;
            // Num of 1 charges Money; any other count charges MoneyTen. Both are negated as
            // spends; for example, a Money of 300 gives [[currency,-300]].
            if (Num == 1)
            {
                gachaPay = Json.Parse("[[" + (int)mallData.Currency + "," + -mallData.Money + "]]");
            }
            else
            {

                gachaPay = Json.Parse("[[" + (int)mallData.Currency + "," + -mallData.MoneyTen + "]]");
            }

            return gachaPay;
        }

        private Json GetCardList()
        {
            var jsonData = new Json();
            jsonData.IsArray = true;
            for (var i = 0; i < Num; i++)
            {
                jsonData[i] = Json.Parse("[5,[" + this.GetPID + ",[" + 1201 + ",1,1,0,0,0,0,0,0,0,4201]]]");
            }
            return jsonData;
        }

        private string GetPID
        {
            get
            {
                var AllCards = Json.Parse(PBDatas.PlayerData.AllPIDs);
                var card = "1";
                // Starts at "1" and keeps drawing random ids until one is absent from AllPIDs.
                // Drawn ids are not added there, so ids within one reply are not checked against
                // each other.
                while (AllCards.ContainsKey(card))
                {
                    card = RandomEx.GetInt(2000, 5000).ToString();
                }

                return card;
            }

        }
    }
}
