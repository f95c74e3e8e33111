/*
 * Fakes the reply to request 122 by turning each item pair given to the constructor into a spend
 * entry. The constructor sends the host id together with the items and keeps the items for
 * GetDebugData.
 */
using UnityEngine;
using Engine.Net;

namespace DebugModels
{
    public class RID122Request : BaseRequestV2
    {
        Json _debugItems;
        public RID122Request(string hostPlayerId, Json item)
        {
            Json sendData = new Json();
            sendData.IsArray = true;
            sendData[0] = hostPlayerId;
            sendData[1] = item;
            this.SingleValue = sendData;

            _debugItems = item;
        }

        [Newtonsoft.Json.JsonIgnore]
        public override int Rid { get { return 122; } }

        public override Json GetDebugData()
        {
            var sendJson = new Json();
            sendJson.IsArray = true;
            sendJson[0] = this.Rid;
            sendJson[1] = 0;

            var r = new Json();
            sendJson[2] = r;

            for (var i = 0; i < this._debugItems.Count; i++)
            {
                // Each [id, amount] becomes [9,[id,-amount]]; for example, [1501, 3] yields
                // [9,[1501,-3]].
                r[i] = Json.Parse("[" + 9 + ",[" + (string)this._debugItems[i][0] + "," + -(int)this._debugItems[i][1] + "]]");
            }
            return sendJson;
        }
    }
}
