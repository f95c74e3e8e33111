/*
 * BVTeachMsg1_6 is shown after the base enemy actions finish; both run in that order inside one
 * CoroutineV2.Serial.
 */
using System.Collections;
using UnityEngine;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach1_3_EnemyAction : BDState_EnemyAction
    {
        protected override IEnumerator RunActions()
        {
            return CoroutineV2.Serial(new IEnumerator[] { base.RunActions(), BVBaseTeachMsg.Create(typeof(BVTeachMsg1_6)) });
        }
    }
}
