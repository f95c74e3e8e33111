/*
 * Spawns the finger prefab under a parent at a local position, rotated about Z by the chosen
 * direction.
 */
using UnityEngine;

public class LookHereFinger : MonoBehaviour {

	/// <summary>
	/// Each value is the Z rotation in degrees, for example LD turns the finger 270.
	/// </summary>
	public enum Direction {
		RD		= 0,
		RU		= 90,
		LU		= 180,
		LD		= 270,
	}

	public static GameObject Create(GameObject parent,Vector3 pos,Direction direction = Direction.RD){
		var asset = Resources.Load("prefabs/Guide/LookHereFinger",typeof(GameObject)) as GameObject;
		var clone = parent.ExAddChild(asset);
		clone.transform.localPosition = pos;
		clone.transform.localEulerAngles = new Vector3(0,0,(int)direction);

		return clone;
	}
}
