/*
 * One drag-shape step for factory 0 at indices 32, 33, 34 and 41, with the mask turned off.
 */
using UnityEngine;

namespace Battle
{
    namespace View
    {
        public class BVTeachMsg2_7 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowDragShapeMsg(0, 32, 33, 34, 41);
                    });
            }
        }
    }
}
