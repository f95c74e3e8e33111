/*
 * One drag-shape step for factory 1 at indices 17, 18 and 25, with the mask turned off.
 */
namespace Battle
{
    namespace View
    {
        public class BVTeachMsg1_5 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowDragShapeMsg(1, 17, 18, 25);
                    });
            }
        }
    }
}
