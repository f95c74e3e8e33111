/*
 * Five steps around Main shape 0. A guide first highlights map objects at indices 10, 11, 12, 18
 * and 19, then two guides point at block 7 of the shape and at the whole shape. A click prompt
 * rotates the shape, and a drag-shape step for factory 0 at indices 15, 16 and 17 finishes the
 * sequence.
 */
using UnityEngine;
using Battle.Data;

namespace Battle
{
    namespace View
    {
        public class BVTeachMsg1_2 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowGuideMsg(1006, new Vector3(0, 170f), AddTeachMapObj(new int[]{ 10, 11, 12, 18, 19 }));
                    }
                );

                _nextStep.Enqueue(() =>
                    {
                        //旋轉說明
                        ShowGuideMsg(1007, new Vector3(0, 170f), new BVTeachObj[] { new BVTeachObj(BController.ShapeManager.GetShape(BattleBoxType.Main, 0).GetBlockObj(7).transform, 
                            new Vector3(25f, 25f), LookHereFinger.Direction.RU) });
                    }
                );

                _nextStep.Enqueue(() =>
                    {
                        ShowGuideMsg(1008, new Vector3(0, 170f), new BVTeachObj[] { new BVTeachObj(BController.ShapeManager.GetShape(BattleBoxType.Main, 0).transform, 
                            new Vector3(50f, 50f), LookHereFinger.Direction.RU) });
                    }
                );

                _nextStep.Enqueue(() =>
                    {
                        // The rotation runs in the click callback before the chained OnNext, so
                        // the drag step begins with the shape already turned.
                        ShowClickHereMsg(BController.ShapeManager.GetShape(BattleBoxType.Main, 0).gameObject, () =>
                            {
                                BController.ShapeManager.GetShape(BattleBoxType.Main, 0).RotationShape();
                            });
                    }
                );

                _nextStep.Enqueue(() =>
                    {
                        ShowDragShapeMsg(0, 15, 16, 17);
                    }
                );
            }
        }
    }
}
