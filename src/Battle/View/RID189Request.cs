/*
 * Defines request 189, which sends no payload. Its debug reply carries only a "t" key set to 10 in
 * the data slot.
 */
using Engine.Net;

namespace Battle.View
{
    public class RID189Request : BaseRequestV2
    {
        public RID189Request()
            : base()
        {
        }

        public override int Rid
        {
            get
            {
                return 189;
            }
        }

        public override Json GetDebugData()
        {
            Json js = new Json();
            js.IsArray = true;
            js[0] = Rid;
            js[1] = 0;
			js[2] = Json.Parse("{\"t\":10}");
            return js;
        }
    }
}
