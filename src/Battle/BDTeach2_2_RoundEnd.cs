/*
 * At round end the old teaching message is cleared, and BVTeachMsg2_5 is shown once the base
 * round-end view completes.
 */
using System.Collections;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_2_RoundEnd : BDState_RoundEnd
    {
        public override IEnumerator UpdateView()
        {
            BVBaseTeachMsg.Clear();
            return CoroutineV2.Serial(new IEnumerator[] { base.UpdateView(),
                BVBaseTeachMsg.Create(typeof(BVTeachMsg2_5)) });
        }
    }
}
