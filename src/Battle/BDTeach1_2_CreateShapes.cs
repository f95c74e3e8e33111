/*
 * Scripts one three-block green shape on the main box, registers it with BData.Box and passes it
 * to SetShapes. UpdateView starts BVTeachMsg1_2 and then returns the base view.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach1_2_CreateShapes : BDState_CreateShapes
    {
        public override void UpdateData(Json param = null)
        {
            var shape2 = new BDTeachShape(BattleBoxType.Main, 1, 302,
                BDTeachShape.Block(PlayerAttribute.Green, ShapeArmyKind.Nil, -1, 17),
                BDTeachShape.Block(PlayerAttribute.Green, ShapeArmyKind.Hero, 2, 18),
                BDTeachShape.Block(PlayerAttribute.Green, ShapeArmyKind.Nil, -1, 25));

            var list = new List<CreateShapes>();
            list.Add(BData.Box.AddShape(shape2));

            SetShapes(list);
        }

        public override IEnumerator UpdateView()
        {
            // The message coroutine is not yielded, so it runs alongside the base view returned
            // below rather than after it.
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg1_2))).Start(null);

            return base.UpdateView();
        }
    }
}
