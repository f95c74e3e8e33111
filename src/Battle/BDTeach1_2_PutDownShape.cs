/*
 * The put-down state clears the current teaching message, runs the base view and then shows
 * BVTeachMsg1_3. The self-action state stops on the first action's tip to show BVTeachMsg1_4, and
 * only then does the base class run the rest.
 */
using System.Collections;
using UnityEngine;
using Battle.View;
using Battle.Data;

namespace Battle
{
    /// <summary>
    /// 教学模式第1关。用户放下方块
    /// </summary>
    public class BDTeach1_2_PutDownShape : BDState_PutDownShape
    {
        public override IEnumerator UpdateView()
        {
            BVBaseTeachMsg.Clear();

            return CoroutineV2.Serial(new IEnumerator[] {
                base.UpdateView(),
                BVBaseTeachMsg.Create(typeof(BVTeachMsg1_3))
                });
        }
    }

    public class BDTeach1_2_SelfAction : BDState_SelfAction
    {
        protected override IEnumerator RunActions()
        {
            // Only the first entry of _mainResults gets this handling. It is removed before
            // base.RunActions runs below, and TipLifeTime stays at 0 only while it runs.
            if (_mainResults.Count > 0)
            {
                var results = _mainResults.ExRemoveAt(0);
                BattleParam.TipLifeTime = 0f;
                CoroutineV2.Single(BController.RunSingleActiveAction(results)).Start(null);
                yield return new WaitForSeconds(0.3f);

                var tip = BController.TipManager.TryFindActiveTip();
                if (tip != null)
                {
                    // The tip's animation is stopped so it holds still while the message is up.
                    // The tip is destroyed once the message coroutine finishes.
                    var anim = tip.GetComponentInChildren<Animator>();
                    anim.speed = 0;
                    anim.enabled = false;

                    yield return CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg1_4))).Start(null);
                    Object.Destroy(tip.gameObject);
                }

                BattleParam.TipLifeTime = 1f;
            }

            yield return CoroutineV2.Single(base.RunActions()).Start(null);
        } 
    }
}
