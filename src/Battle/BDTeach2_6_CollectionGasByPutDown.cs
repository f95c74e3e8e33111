/*
 * Runs the base gas-collection view with TipLifeTime at 0 and a 0.4 s pause, then restores
 * TipLifeTime to 1. It then freezes every active tip's animation, shows BVTeachMsg2_12, and
 * destroys those tips once the message coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_6_CollectionGasByPutDown : BDState_CollectionGasByPutDown
    {
        public override IEnumerator UpdateView()
        {
            BattleParam.TipLifeTime = 0f;

            yield return CoroutineV2.Single(base.UpdateView()).ThenWaitTime(0.4f).Start(null);

            BattleParam.TipLifeTime = 1f;

            var tips = BController.TipManager.TryFindAllActiveTips();
            // With no active tips, nothing is frozen, no message appears and the method ends.
            if (tips.Count > 0)
            {
                for (int i = 0; i < tips.Count; i++)
                {
                    var anim = tips[i].GetComponentInChildren<Animator>();
                    anim.speed = 0;
                    anim.enabled = false;
                }

                yield return CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg2_12))).Start(null);

                for (int i = 0; i < tips.Count; i++)
                {
                    Object.Destroy(tips[i].gameObject);
                }
            }
        }
    }
}
