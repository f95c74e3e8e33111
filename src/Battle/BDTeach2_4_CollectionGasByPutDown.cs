/*
 * Plays BVTeachMsg2_8 to its end, and only then the base gas-collection view, in one serial
 * coroutine.
 */
using System.Collections;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_4_CollectionGasByPutDown : BDState_CollectionGasByPutDown
    {
        public override IEnumerator UpdateView()
        {
            return CoroutineV2.Serial(new IEnumerator[] {
                BVBaseTeachMsg.Create(typeof(BVTeachMsg2_8)),
                base.UpdateView()
                });
        }
    }
}
