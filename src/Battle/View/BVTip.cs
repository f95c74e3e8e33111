/*
 * Plays a named animation state on the first Animator found on this object or its children; the
 * static names list tip animation states callers can pass.
 */
using UnityEngine;

namespace Battle.View
{
    public class BVTip : MonoBehaviour
    {
        public static readonly string MoveUp01 = "MoveUp01";
        public static readonly string MoveOut01 = "MoveOut01";
        public static readonly string MoveOut02 = "MoveOut02";
        public static readonly string MoveOut03 = "MoveOut03";
        public static readonly string MoveOut04 = "MoveOut04";
        public static readonly string MoveOut05 = "MoveOut05";
        public static readonly string MoveOut06 = "MoveOut06";

        public void ShowTip(string animName)
        {
            Animator animator = this.GetComponentInChildren<Animator>();

            // Without an Animator the call does nothing.
            if (animator != null)
            {

                animator.Play(animName);
            }
        }


    }

}
