/*
 * Starts BVTeachMsg2_14 without waiting and returns the base view, so the message plays while the
 * base view does.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_8_CreateShapes : BDState_CreateShapes
    {
        public override IEnumerator UpdateView()
        {
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg2_14))).Start(null);

            return base.UpdateView();
        }
    }
}
