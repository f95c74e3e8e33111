/*
 * Turns IgnoreDump back off on the main box, undoing the setting from BDTeach2_1_BattleStart, and
 * starts BVTeachMsg2_13 alongside the base view. Shapes come from the base class.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_7_CreateShapes : BDState_CreateShapes
    {
        public override IEnumerator UpdateView()
        {
            ((BVMainShapeBox)BController.ShapeManager.GetBox(BattleBoxType.Main)).IgnoreDump(false);
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg2_13))).Start(null);

            return base.UpdateView();
        }
    }
}
