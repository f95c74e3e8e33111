/*
 * A dump-state variant that sets IgnoreDump(true) on the main box, clears teaching messages and
 * starts BVTeachMsg2_17 before handing back the base view coroutine.
 */
using System.Collections;

namespace Battle
{
    public class BDTeach2_7_DumpShape : BDState_DumpShape
    {
        public override IEnumerator UpdateView()
        {
            ((View.BVMainShapeBox)BController.ShapeManager.GetBox(Data.BattleBoxType.Main)).IgnoreDump(true);
            View.BVBaseTeachMsg.Clear();
            CoroutineV2.Single(View.BVBaseTeachMsg.Create(typeof(View.BVTeachMsg2_17))).Start(null);
            return base.UpdateView();
        }
    }
}
