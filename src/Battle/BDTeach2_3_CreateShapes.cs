/*
 * Scripts one red shape of a Hero block and three Army blocks, registers it with BData.Box and
 * passes it to SetShapes. UpdateView starts BVTeachMsg2_6 without awaiting it and then returns the
 * base view.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_3_CreateShapes : BDState_CreateShapes
    {
        public override void UpdateData(Json param = null)
        {
            var shape2 = new BDTeachShape(BattleBoxType.Main, 0, 402,
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Hero, 5, 32),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 1, 33),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 1, 34),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 1, 41));

            
            // SetShapes receives a one-element list here.
            var list = new List<CreateShapes>();
            list.Add(BData.Box.AddShape(shape2));

            SetShapes(list);
        }

        public override IEnumerator UpdateView()
        {
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg2_6))).Start(null);

            return base.UpdateView();
        }
    }
}
