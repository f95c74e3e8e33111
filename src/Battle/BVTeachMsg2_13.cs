/*
 * A guide highlights map objects at indices 8 and 11, with the finger on player-panel object 11
 * offset by (25, 25) and turned RU. After it is closed, the dump step for factory 1 runs.
 */
namespace Battle
{
    namespace View
    {
        public class BVTeachMsg2_13 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowGuideMsg(1115, new UnityEngine.Vector3(0, 170f), AddTeachMapObj(new int[]{ 8, 11 }, 11, new UnityEngine.Vector3(25f, 25f, 0), LookHereFinger.Direction.RU));
                    });

                _nextStep.Enqueue(() =>
                    {
                        ShowDumpMsg(1);
                    });
            }
        }
    }
}
