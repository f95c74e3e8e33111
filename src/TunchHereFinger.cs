/*
 * Places a guide finger prefab under a given parent at a local position, turned about Z by the
 * direction's enum value taken as degrees.
 */
using DG.Tweening;
using UnityEngine;

public class TunchHereFinger : MonoBehaviour
{
	public static GameObject Create(GameObject parent, Vector3 pos, FingerDirection direction = FingerDirection.RD)
	{
		GameObject original = Resources.Load("prefabs/Guide/TunchHereFinger", typeof(GameObject)) as GameObject;
		GameObject gameObject = parent.ExAddChild(original, null, true);
		gameObject.transform.localPosition = pos;
		gameObject.transform.localEulerAngles = new Vector3(0f, 0f, (float)direction);
		return gameObject;
	}

	public static GameObject Create(GameObject parent)
	{
		// Shorthand that puts the finger at the parent's local origin with the RD direction.
		return TunchHereFinger.Create(parent, Vector3.zero, FingerDirection.RD);
	}
}
