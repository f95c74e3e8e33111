/*
 * A request with id 199 that sends no arguments of its own and reads its reply as an RID190Result.
 */
using Engine.Net;
using UnityEngine;
using Engine.Utility;

namespace Battle.View
{
    /// <summary>
    /// 戰鬥認證
    /// </summary>
    public class RID199Request : BaseRequestV2<RID190Result>
    {
        public RID199Request() { }
        public override int Rid
        {
            get { return 199; }
        }

        public override Json GetDebugData()
        {
            // Builds an offline reply as a JSON array of the rid, 0 and the test result from
            // RID190Request.GetTestResult.
            Json json = new Json();
            json.IsArray = true;
            json[0] = Rid;
            json[1] = 0;
            json[2] = RID190Request.GetTestResult();
            return json;
        }
    }
}
