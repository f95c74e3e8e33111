/*
 * Defines request 185, which sends no payload of its own. Its debug reply is the array [185, 0,
 * [[1, -10]]].
 */
using Engine.Net;

namespace Battle
{
    /// <summary>
    /// 當整個關卡結束時預防client沒有傳回RID191的時候
    /// </summary>
    public class RID185Request : BaseRequestV2
    {
        public RID185Request() : base()
        {
        }

        public override int Rid
        {
            get
            {
                return 185;
            }
        }

        public override Json GetDebugData()
        {
            Json data = new Json();
            data.IsArray = true;
            data[0] = Rid;
            data[1] = 0;
            // The data slot is a fixed nested array parsed from text, so every debug reply is
            // identical.
            data[2] = Json.Parse("[ [1, -10] ]");
            return data;
        }
    }
}
