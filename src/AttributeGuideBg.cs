/*
 * Shows a guide overlay by adding a background prefab under the given parent; clicking the
 * background destroys it.
 */
using DG.Tweening;
using UnityEngine;
public class AttributeGuideBg : MonoBehaviour {
	public static GameObject addObject(GameObject parent){
		GameObject prefab = Resources.Load("prefabs/Guide/AttributeGuideBg", typeof(GameObject)) as GameObject;
		GameObject obj = parent.ExAddChild(prefab);
		GameObject prefab2 = Resources.Load("prefabs/Guide/AttributeGuideMessage", typeof(GameObject)) as GameObject;
		// Nested inside the background, so destroying the background also removes the message.
		obj.ExAddChild(prefab2);
		return obj;
	}

	public void OnClick(){
		Destroy (this.gameObject);
	}
}
