/*
 * Tutorial dump state: calls IgnoreDump(true) on the main shape box, clears teaching messages,
 * starts BVTeachMsg1_8, then returns the base dump view.
 */
using System.Collections;

namespace Battle
{
    public class BDTeach1_4_DumpShape : BDState_DumpShape
    {
        public override IEnumerator UpdateView()
        {
            ((View.BVMainShapeBox)BController.ShapeManager.GetBox(Data.BattleBoxType.Main)).IgnoreDump(true);
            View.BVBaseTeachMsg.Clear();
            CoroutineV2.Single(View.BVBaseTeachMsg.Create(typeof(View.BVTeachMsg1_8))).Start(null);
            return base.UpdateView();
        }
    }
}
