/*
 * Builds request 125 from a host id, a next level and a type, sent as a three-item array.
 * GetDebugData returns the Json given to the constructor when there is one, and otherwise a fixed
 * reply with id 125, status 0 and a constant nested payload.
 */
using Common.Players;
using Common.Settings;
using Engine.Net;
using Engine.Utility;
using Newtonsoft.Json;
using UnityEngine;



namespace DebugModels
{
    public class RID125Request : BaseRequestV2
    {
        public RID125Request(string hostPlayerId, int nextLV, int nType, Json fackDatas = null)
        {
            // The host id is concatenated without quotes, so it is parsed the same way as the two
            // numbers.
            SingleValue = Json.Parse("[" + hostPlayerId + "," + nextLV + "," + nType + "]");
            SingleValue.IsArray = true;
            if (fackDatas != null)
                FackData = fackDatas;
        }

        Json FackData;

        [JsonIgnore]
        public override int Rid { get { return 125; } }

        public override Json GetDebugData()
        {
            if (FackData != null)
                return FackData;

            var sendJson = new Json();
            sendJson.IsArray = true;
            sendJson[0] = this.Rid;
            sendJson[1] = 0;

            sendJson[2] = Json.Parse("[100,[[27,[1,-10]],[28,[1,1]]],4]");

            return sendJson;
        }
    }
}
