/*
 * A guide with nothing highlighted; after it is closed, a drag-shape step for factory 0 at indices
 * 15, 16, 23, 30 and 31 runs with the mask off.
 */
using UnityEngine;

namespace Battle
{
    namespace View
    {
        public class BVTeachMsg2_11 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowGuideMsg(1109, new Vector3(0, 170f), new BVTeachObj[]{});
                    });

                _nextStep.Enqueue(() =>
                    {
                        ShowDragShapeMsg(0, 15, 16, 23, 30, 31);
                    });
            }
        }
    }
}
