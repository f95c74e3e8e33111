/*
 * Scripts one five-block red shape, a Hero block followed by four Army blocks, registers it with
 * BData.Box and passes it to SetShapes. UpdateView starts BVTeachMsg2_9 without waiting and
 * returns the base view.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_5_CreateShapes : BDState_CreateShapes
    {
        public override void UpdateData(Json param = null)
        {
            // The Hero block's third argument is 1, while the four Army blocks use 5.
            var shape2 = new BDTeachShape(BattleBoxType.Main, 0, 508,
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Hero, 1, 15),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 5, 16),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 5, 23),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 5, 30),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 5, 31)
                );

            
            var list = new List<CreateShapes>();
            list.Add(BData.Box.AddShape(shape2));

            SetShapes(list);
        }

        public override IEnumerator UpdateView()
        {
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg2_9))).Start(null);

            return base.UpdateView();
        }
    }
}
