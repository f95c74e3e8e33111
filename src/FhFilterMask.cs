/*
 * Loads the FhFilterMask prefab from Resources, adds an instance under the given parent, then sets
 * the mask image on that instance's RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class FhFilterMask : MonoBehaviour 
{
	public static GameObject addObject (GameObject parent)
	{
		GameObject prefab = Resources.Load ("Jigsaw/Prefab/FhFilterMask", typeof(GameObject)) as GameObject;
		GameObject go	  = parent.ExAddChild (prefab);
		// init runs right away, so the caller gets the object with its texture already set.
		go.transform.GetComponent<FhFilterMask>().init();
		return go;
	}

    private void init()
    {
        RawImage icon = gameObject.GetComponent<RawImage>();
        icon.ExSetTexture("images/FilterMask/mask.jpg");
    }


}
