/*
 * One-step tutorial message: it shows guide string set 1117 at (0, 170) with the teaching objects
 * that AddTeachMapObj builds from the given arguments.
 */
using Battle.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVTeachMsg2_16 : BVBaseTeachMsg
    {
        public BVTeachMsg2_16()
        {

        }

        protected override void SetStep()
        {
            _nextStep.Enqueue(() =>
            {
                ShowGuideMsg(1117, new Vector3(0, 170), AddTeachMapObj(new int[] { 9, 11 }, 9, new Vector3(25f, 25f), LookHereFinger.Direction.RU), null);
            });
        }
    }
}
