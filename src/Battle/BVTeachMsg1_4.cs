/*
 * Two guide steps: the first highlights map objects at index 10 with a custom finger on the
 * player-panel one, the second points at the number of the active tip.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle
{
    namespace View
    {
        public class BVTeachMsg1_4 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowGuideMsg(1010, new UnityEngine.Vector3(0, 170f), AddTeachMapObj(new int[] { 10 }, 10, new UnityEngine.Vector3(-25f, -25f), LookHereFinger.Direction.LD));
                    });

                _nextStep.Enqueue(() =>
                    {
                        // The tip is looked up when this step runs. If none is active or it isn't
                        // a BVNumberTip, the guide shows with nothing highlighted.
                        BVTip tip = BController.TipManager.TryFindActiveTip();
                        List<BVTeachObj> objs = new List<BVTeachObj>();

                        if (tip != null && tip.ExIsFrom(typeof(BVNumberTip)))
                            objs.Add(new BVTeachObj(((BVNumberTip)tip).Num.transform, Vector3.zero, LookHereFinger.Direction.LD));

                        ShowGuideMsg(1011, new Vector3(0, 170f), objs.ToArray());
                    });
            }
        }
    }
}
