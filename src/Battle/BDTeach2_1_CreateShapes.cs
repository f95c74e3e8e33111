/*
 * Scripts two fixed shapes on the main box, a five-block blue one and a four-block yellow one.
 * Each is added to BData.Box and the results go to SetShapes in that order. UpdateView waits for
 * the base view plus 0.5 s before showing BVTeachMsg2_1.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_1_CreateShapes : BDState_CreateShapes
    {
        public override void UpdateData(Json param = null)
        {
            var shape1 = new BDTeachShape(BattleBoxType.Main, 0, 504,
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Hero, 4, 25),
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Army, 4, 26),
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Army, 4, 27),
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Army, 4, 32),
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Army, 4, 39));

            // The yellow shape's last block uses Nil and -1 where its other blocks use Hero or
            // Army and 0.
            var shape2 = new BDTeachShape(BattleBoxType.Main, 1, 404,
                BDTeachShape.Block(PlayerAttribute.Yellow, ShapeArmyKind.Hero, 0, 1),
                BDTeachShape.Block(PlayerAttribute.Yellow, ShapeArmyKind.Army, 0, 2),
                BDTeachShape.Block(PlayerAttribute.Yellow, ShapeArmyKind.Army, 0, 3),
                BDTeachShape.Block(PlayerAttribute.Yellow, ShapeArmyKind.Nil, -1, 8));
            
            var list = new List<CreateShapes>();
            list.Add(BData.Box.AddShape(shape1));
            list.Add(BData.Box.AddShape(shape2));

            SetShapes(list);
        }

        public override IEnumerator UpdateView()
        {
            yield return CoroutineV2.Single(base.UpdateView())
                .ThenWaitTime(0.5f)
                .Start(null);

            // The message is not yielded, so the view coroutine ends right after this call.
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg2_1))).Start(null);
        }
    }
}
