/*
 * Clears the previous teaching message, then runs the base put-down view, with BVTeachMsg2_4 only
 * after it.
 */
using System.Collections;
using UnityEngine;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_2_PutDownShape : BDState_PutDownShape
    {
        public override IEnumerator UpdateView()
        {
            BVBaseTeachMsg.Clear();
            return CoroutineV2.Serial(new IEnumerator[] { base.UpdateView(),
                BVBaseTeachMsg.Create(typeof(BVTeachMsg2_4)) });
        }
    }
}
