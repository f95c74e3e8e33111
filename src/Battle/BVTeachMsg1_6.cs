/*
 * One guide step highlights map objects at index 10, with the finger on the player-panel object
 * offset by (-25, 25) and turned LU.
 */
using UnityEngine;

namespace Battle
{
    namespace View
    {
        public class BVTeachMsg1_6 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowGuideMsg(1012, new UnityEngine.Vector3(0, 170f), AddTeachMapObj(new int[] { 10 }, 10, new UnityEngine.Vector3(-25f, 25f), LookHereFinger.Direction.LU));
                    });
            }
        }
    }
}
