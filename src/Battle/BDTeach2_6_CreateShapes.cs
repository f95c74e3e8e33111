/*
 * Scripts one five-block shape, four yellow blocks and one blue, adds it to BData.Box and passes
 * it to SetShapes. UpdateView starts BVTeachMsg2_11 without awaiting it and returns the base view.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_6_CreateShapes : BDState_CreateShapes
    {
        public override void UpdateData(Json param = null)
        {
            // Every block here gets 3 as its third argument and -1 as its last.
            var shape2 = new BDTeachShape(BattleBoxType.Main, 1, 506,
                BDTeachShape.Block(PlayerAttribute.Yellow, ShapeArmyKind.Army, 3, -1),
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Army, 3, -1),
                BDTeachShape.Block(PlayerAttribute.Yellow, ShapeArmyKind.Hero, 3, -1),
                BDTeachShape.Block(PlayerAttribute.Yellow, ShapeArmyKind.Army, 3, -1),
                BDTeachShape.Block(PlayerAttribute.Yellow, ShapeArmyKind.Army, 3, -1));

            
            var list = new List<CreateShapes>();
            list.Add(BData.Box.AddShape(shape2));

            SetShapes(list);
        }

        public override IEnumerator UpdateView()
        {
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg2_11))).Start(null);

            return base.UpdateView();
        }
    }
}
