/*
 * A single guide highlights map objects at six indices; closing it calls OnNext on an empty queue,
 * which ends the run.
 */
namespace Battle
{
    namespace View
    {
        public class BVTeachMsg1_3 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowGuideMsg(1009, new UnityEngine.Vector3(0, 170f), AddTeachMapObj(new int[] { 10, 11, 15, 16, 17, 19 }));
                    });
            }
        }
    }
}
