/*
 * Shows BVTeachMsg2_16 to its end before the base enemy-action-start view runs.
 */
using System.Collections;
using UnityEngine;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_7_EnemyActionStart : BDState_EnemyActionStart
    {
        public override IEnumerator UpdateView()
        {
            return CoroutineV2.Serial(new IEnumerator[] { BVBaseTeachMsg.Create(typeof(BVTeachMsg2_16)),
                base.UpdateView() });
        }
    }
}
