/*
 * Instantiates the small card prefab from Resources under a parent and shows or hides its
 * ReplaceObj child according to isReplace; Set can toggle it again later.
 */
using UnityEngine;
using HeavyDutyInspector;

using Common;
using Common.Data;
using Common.Settings;
using Common.Resource;

public class SelectSmallCardObj : MonoBehaviour 
{

	[Comment("替換",CommentType.Info)]
	public GameObject ReplaceObj;	//換成這個圖片

	public static SelectSmallCardObj Create(GameObject parent,bool isReplace)
	{
		var pedestal = Resources.Load("prefabs/Card/SelectSmallCardObj",typeof(GameObject)) as GameObject;
		var replaceobj = parent.ExAddChild(pedestal).GetComponent<SelectSmallCardObj>();
		replaceobj.Set(isReplace);
		return replaceobj;
	}

	public void Set(bool isReplace)
	{
		ReplaceObj.SetActive(isReplace);
	}
}
