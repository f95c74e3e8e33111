/*
 * Builds two fixed BDTeachShape layouts on the main box, adds each to BData.Box and passes the
 * returned CreateShapes to SetShapes. UpdateView then plays the base view, waits half a second and
 * shows BVTeachMsg1_1.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach1_1_CreateShapes : BDState_CreateShapes
    {
        public override void UpdateData(Json param = null)
        {
            var shape1 = new BDTeachShape(BattleBoxType.Main, 0, 303,
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Nil, 0, 15),
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Army, 0, 16),
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Hero, 0, 17));

            var shape2 = new BDTeachShape(BattleBoxType.Main, 1, 501,
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Army, 0, 17),
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Army, 0, 18),
                BDTeachShape.Block(PlayerAttribute.Green, ShapeArmyKind.Army, 0, 19),
                BDTeachShape.Block(PlayerAttribute.Green, ShapeArmyKind.Army, 0, 25),
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Army, 0, 26));


            // The list keeps AddShape order, so shape1's result comes before shape2's when
            // SetShapes receives them.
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

            // This call is not yielded, so the coroutine ends without waiting for the message; the
            // message appears only after the base view and the 0.5 s pause above.
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg1_1))).Start(null);
        }
    }
}
