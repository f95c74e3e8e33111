/*
 * Clears the teaching message shown for this turn before the base put-down view runs.
 */
using System.Collections;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_1_PutDownShape : BDState_PutDownShape
    {
        public override IEnumerator UpdateView()
        {
            BVBaseTeachMsg.Clear();
            return base.UpdateView();
        }
    }
}
