/*
 * Base for a popup panel that shows itself, waits for the player to press a next button, then
 * hides. Show first deactivates the panel and its next buttons, then runs ShowImplementation,
 * which subclasses can override with their own entrance. It then reveals the buttons and checks
 * every 0.1 seconds until OnNext sets the flag, and finally runs HideImplementation. The Animator
 * is looked up on the same GameObject the first time it is asked for.
 */
using UnityEngine;
using System.Collections;
using Battle.Data;

namespace Battle.View
{
    public abstract class BVBaseWinSubMsg : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("下一步按鈕", HeavyDutyInspector.CommentType.Info)]
        public GameObject[] NextButtons;

        private Animator _animator;

        private bool _isNext = false;

        public BattleDataV2 BData
        {
            get { return BattleDataV2.Instance; }
        }

        protected Animator MsgAnimator
        {
            get
            {
                if (_animator == null)
                {
                    _animator = gameObject.GetComponent<Animator>();
                }
                return _animator;
            }
        }

        public virtual void Initial(object[] param = null)
        {
            
        }

        public IEnumerator Show()
        {
            // Reset on each run so that a press from an earlier showing cannot skip this one.
            _isNext = false;

            gameObject.SetActive(false);
            // The next buttons stay hidden until the show routine has finished.
            SetActiveNextBtn(false);
            yield return CoroutineV2.StartCoroutine(ShowImplementation());

            SetActiveNextBtn(true);
            // Polls rather than waits on an event, so a press is noticed up to 0.1 seconds late.
            do
            {
                yield return new WaitForSeconds(0.1f);
            }
            while (!_isNext);

            yield return CoroutineV2.StartCoroutine(HideImplementation());
        }

        #region Response

        public void OnNext()
        {
            _isNext = true;
        }

        #endregion

        protected virtual IEnumerator ShowImplementation()
        {
            gameObject.SetActive(true);
            yield break;
        }

        protected virtual IEnumerator HideImplementation()
        {
            gameObject.SetActive(false);
            yield break;
        }

    
        private void SetActiveNextBtn(bool flag)
        {
            // All entries are toggled together; every element must be assigned, because a missing
            // one fails on SetActive.
            foreach (var button in NextButtons)
            {
                button.SetActive(flag);
            }
        }
    }

}
