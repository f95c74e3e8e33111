/*
 * Scripts a single four-block red shape made only of Army blocks, registers it with BData.Box and
 * passes it to SetShapes. UpdateView starts BVTeachMsg2_3 and returns the base view at once, so
 * the message and the base view run side by side.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_2_CreateShapes : BDState_CreateShapes
    {
        public override void UpdateData(Json param = null)
        {
            
            var shape2 = new BDTeachShape(BattleBoxType.Main, 1, 401,
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 4, 26),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 4, 27),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 4, 33),
                BDTeachShape.Block(PlayerAttribute.Red, ShapeArmyKind.Army, 4, 34));
            
            var list = new List<CreateShapes>();
            list.Add(BData.Box.AddShape(shape2));

            SetShapes(list);
        }

        public override IEnumerator UpdateView()
        {
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg2_3))).Start(null);

            return base.UpdateView();
        }
    }
}
