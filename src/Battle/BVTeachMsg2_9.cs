/*
 * One drag-shape step for factory 1 at indices 31, 32, 33 and 39, with the mask turned off.
 */
namespace Battle
{
    namespace View
    {
        public class BVTeachMsg2_9 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowDragShapeMsg(1, 31, 32, 33, 39);
                    });
            }
        }
    }
}
