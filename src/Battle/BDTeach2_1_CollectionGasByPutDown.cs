/*
 * Shows BVTeachMsg2_2 first and runs the base gas-collection view only after that message's
 * coroutine ends.
 */
using System.Collections;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_1_CollectionGasByPutDown : BDState_CollectionGasByPutDown
    {
        public override IEnumerator UpdateView()
        {
            return CoroutineV2.Serial(new IEnumerator[] {
                BVBaseTeachMsg.Create(typeof(BVTeachMsg2_2)),
                base.UpdateView()
                });
        }
    }
}
