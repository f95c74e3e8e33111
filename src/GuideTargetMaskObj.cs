/*
 * Lets every raycast pass through while setting OtherMask.targetFlag. A left-button release then
 * fires Callback once that flag is set.
 */
using UnityEngine;

public class GuideTargetMaskObj : MonoBehaviour,UnityEngine.ICanvasRaycastFilter {

	[HeavyDutyInspector.Comment("其他遮照", HeavyDutyInspector.CommentType.Info)]
	public GuideMaskObj			OtherMask;
	public System.Action		Callback {get;set;}

	void Update() {
		if(Input.GetMouseButtonUp(0) &&  OtherMask.targetFlag)
			Callback();
	}
	
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)  {
		
		OtherMask.targetFlag = true;
		return false;
	}
}
