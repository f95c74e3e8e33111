/*
 * Clears the teaching message for this turn before the base put-down view plays.
 */
using System.Collections;
using UnityEngine;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_5_PutDownShape : BDState_PutDownShape
    {
        public override IEnumerator UpdateView()
        {
            BVBaseTeachMsg.Clear();
            return base.UpdateView();
        }
    }
}
