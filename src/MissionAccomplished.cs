/*
 * Loads the mission-accomplished prefab, adds it to the current canvas and destroys it one second
 * later.
 */
using System;
using System.Collections;
using UnityEngine;

public class MissionAccomplished : MonoBehaviour
{
	public static GameObject Show()
	{
		GameObject original = Resources.Load("Common/Prefab/Mission/Mission_Accomplished", typeof(GameObject)) as GameObject;
		GameObject gameObject = MainControl.NowCanvas.ExAddChild(original, null, true);
		MissionAccomplished component = gameObject.GetComponent<MissionAccomplished>();
		// The timer runs on the new instance, so the prefab must carry this component or
		// GetComponent yields null here.
		component.StartCoroutine(component.KillSelf());
		return gameObject;
	}

	private IEnumerator KillSelf()
	{
		yield return new WaitForSeconds(1f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}
}
