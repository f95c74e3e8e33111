/*
 * Tween helpers: a coroutine that waits for a tween to complete, tolerating null, and a fade of a
 * CanvasGroup found under a transform by ExBindComponent.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace DG.Tweening
{
    public static class DOTweenExtension
    {

        public static IEnumerator ExWaitForCompletion(this Tween t)
        {
            // A null tween ends the wait at once, before WaitForCompletion is called on it.
            if (t == null)
            {
                yield break;
            }
            yield return t.WaitForCompletion();
        }
        /// <summary>
        /// 配合ExBindComponent 設定透明度
        /// </summary>
        /// <param name="target"></param>
        /// <param name="child"></param>
        /// <param name="endValue"></param>
        /// <param name="duration"></param>
        /// <returns></returns>
        public static Tweener ExCanvasGroupDOFade(this Transform target, string child, float endValue, float duration)
        {
            var canvasGroup = target.ExBindComponent<CanvasGroup>(child);
            // If no CanvasGroup is found at the child path, null is returned instead of a tweener,
            // so callers must check the result before chaining.
            if (canvasGroup == null == true)
            {
                return null;
            }
            return ShortcutExtensions46.DOFade(canvasGroup, endValue, duration);
        }
    }
}
