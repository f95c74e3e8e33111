/*
 * Victory title sub-panel: showing it activates it, waits 0.8 s and calls OnNext itself; hiding
 * plays the title's move-up animation and returns at once without waiting for it.
 */
using System.Collections;
using UnityEngine;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVWinVictoryMsg : BVBaseWinSubMsg
    {
        [Comment("動畫", CommentType.Info)]
        public Animator VictoryAnimator;

        protected override IEnumerator ShowImplementation()
        {
            gameObject.SetActive(true);
            yield return new WaitForSeconds(0.8f);
            OnNext();
        }

        protected override IEnumerator HideImplementation()
        {
            VictoryAnimator.Play("BattleVictory_Title_MoveUp");
            yield break;
        }
    }
}
