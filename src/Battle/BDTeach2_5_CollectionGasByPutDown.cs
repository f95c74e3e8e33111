/*
 * Runs BVTeachMsg2_10 first and the base gas-collection view after it, chained through
 * CoroutineV2.Serial.
 */
using System.Collections;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_5_CollectionGasByPutDown : BDState_CollectionGasByPutDown
    {
        public override IEnumerator UpdateView()
        {
            return CoroutineV2.Serial(new IEnumerator[] {
                BVBaseTeachMsg.Create(typeof(BVTeachMsg2_10)),
                base.UpdateView()
                });
        }
    }
}
