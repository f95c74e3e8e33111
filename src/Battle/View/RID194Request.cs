/*
 * Passes all four constructor arguments unchanged to RID190Request and overrides only Rid, which
 * returns 194.
 */
using Engine.Net;
using UnityEngine;
namespace Battle.View
{
    public class RID194Request : RID190Request
    {
        public RID194Request(BattleResultType resultType, Json starData, Json runawayData, Json handles)
            : base(resultType, starData, runawayData, handles)
        { }

        public override int Rid
        {
            get { return 194; }
        }
    }
}
