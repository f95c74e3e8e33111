/*
 * Scripts one four-block shape on the main box that mixes blue and green blocks, registers it with
 * BData.Box and passes it to SetShapes. UpdateView starts BVTeachMsg1_5 without waiting for it and
 * returns the base view.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach1_3_CreateShapes : BDState_CreateShapes
    {
        public override void UpdateData(Json param = null)
        {
            // Every Block here gets -1 as its last argument, unlike the earlier scripted shapes.
            var shape = new BDTeachShape(BattleBoxType.Main, 0, 403,
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Nil, -1, -1),
                BDTeachShape.Block(PlayerAttribute.Blue, ShapeArmyKind.Nil, -1, -1),
                BDTeachShape.Block(PlayerAttribute.Green, ShapeArmyKind.Army, 0, -1),
                BDTeachShape.Block(PlayerAttribute.Green, ShapeArmyKind.Nil, -1, -1));
            
            var list = new List<CreateShapes>();
            list.Add(BData.Box.AddShape(shape));

            SetShapes(list);
        }

        public override IEnumerator UpdateView()
        {
            CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg1_5))).Start(null);

            return base.UpdateView();
        }
    }
}
