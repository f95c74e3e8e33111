/*
 * A guide with nothing highlighted, then, once it is closed, the dump step for factory 0, which
 * turns the mask off and chains no OnNext.
 */
using UnityEngine;

namespace Battle
{
    namespace View
    {
        public class BVTeachMsg1_7 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowGuideMsg(1013, new UnityEngine.Vector3(0, 170f), new BVTeachObj[]{});
                    });

                _nextStep.Enqueue(() =>
                    {
                        ShowDumpMsg(0);
                    });
            }
        }
    }
}
