/*
 * Defines request 187, which sends no payload. Its debug reply puts an empty Dictionary in the
 * data slot.
 */
using Engine.Net;
using System.Collections.Generic;

namespace Battle.View
{
    public class RID187Request : BaseRequestV2
    {
        /// <summary>
        /// 還原戰鬥用，第二個陣列與之後的都給空的
        /// </summary>
        public RID187Request() : base()
        {
        }

        public override int Rid
        {
            get
            {
                return 187;
            }
        }

        public override Json GetDebugData()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = Rid;
            js[1] = 0;
            // The data slot receives a dictionary with no keys, not a Json object as the other
            // requests' debug replies use.
            js[2] = new Dictionary<string, object>();
            return js;
        }
    }
}
