/*
 * Plays a named legacy Animation clip, stopping other clips on its layer, then yields once per end
 * of frame until that clip no longer plays.
 */
using UnityEngine;
using System.Collections;

public static class AnimationExtension
{
	public static IEnumerator ExWaitForAnimation(this Animation animation, string animationName)
	{
		animation.Play(animationName, PlayMode.StopSameLayer);
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
		do
		{
			yield return wait;
		}
		while (animation.IsPlaying(animationName));
	}
}
