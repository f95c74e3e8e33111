/*
 * Leaves shape creation to the base class, turns IgnoreDump off on the main box, and starts
 * BVTeachMsg1_7 without waiting before returning the base view.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach1_4_CreateShapes : BDState_CreateShapes
    {
        public override IEnumerator UpdateView()
        {
            ((BVMainShapeBox)BController.ShapeManager.GetBox(BattleBoxType.Main)).IgnoreDump(false);
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg1_7))).Start(null);
            return base.UpdateView();
        }
    }
}
