/*
 * Scripts one four-block red Army shape, registers it with BData.Box and passes it to SetShapes.
 * UpdateView starts BVTeachMsg2_7 without waiting and returns the base view, so both run together.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_4_CreateShapes : BDState_CreateShapes
    {
        public override void UpdateData(Json param = null)
        {
            // All four blocks share the same attribute, kind and third argument, and differ only
            // in the last one.
            var shape2 = new BDTeachShape(BattleBoxType.Main, 1, 403,
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 0, 31),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 0, 32),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 0, 33),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 0, 39));

            
            var list = new List<CreateShapes>();
            list.Add(BData.Box.AddShape(shape2));

            SetShapes(list);
        }

        public override IEnumerator UpdateView()
        {
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg2_7))).Start(null);

            return base.UpdateView();
        }
    }
}
