/*
 * Animator helpers that create an AnimatorTriggerRoutine for a trigger and play a state on layer
 * 0, waiting until it either changes or passes a normalized time.
 */
using System.Collections;
using UnityEngine;

public static class AnimatorExtension
{
	public static AnimatorTriggerRoutine ExGetTriggerRoutine(this Animator animator, string triggerName, float speed = 1f, float speedMultiple = 1f)
	{
		return new AnimatorTriggerRoutine(animator, triggerName, speed, speedMultiple);
	}

	public static IEnumerator ExTriggerAnimationAndWait(this Animator animator, string triggerName)
	{
		yield break;
	}

	public static IEnumerator ExStateNameAnimationAndWait(this Animator animator, string stateName, float loopTime = 1f)
	{
		animator.Play(stateName, 0, 0f);
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
		// One frame is yielded first so that the state info read afterwards describes the newly
		// played state.
		yield return wait;
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		// The hash is kept so the wait ends early if the animator moves to another state. With
		// loopTime 1 it waits one full pass, and with loopTime 2 it waits two.
		int oldNameHash = info.nameHash;
		if (info.normalizedTime < loopTime)
		{
			do
			{
				yield return wait;
				info = animator.GetCurrentAnimatorStateInfo(0);
			}
			while (oldNameHash == info.nameHash && info.normalizedTime < loopTime);
		}
	}
}
