/*
 * Runs one operation tutorial, reading the Type and Content lists stored for the GuideStep.
 * CheckGuideOperation creates it unless UserData already records that step. Each entry either
 * spawns a GuideTarget or, after a short delay, a GuideDialogue, and StepCount is the completion
 * callback for both. StepCount then moves to the next entry, or records the step and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using System;
using Common.Settings;
using static Common.Data.PBDatas;

public class GuideOperationUI : MonoBehaviour {

	private GuideStep _id ;
	private int _step;
	private GameObject _pos;

	public static GameObject addObject(GameObject parent,GuideStep id) {
		var asset = Resources.Load("prefabs/Guide/GuideOperationUI",typeof(GameObject)) as GameObject;
		var obj = parent.ExAddChild(asset);
		obj.transform.GetComponent<GuideOperationUI>()._init(id);
		return obj;
	}

	private void _init(GuideStep id) {
		_id = id;
		_step = 0;
		GoTeach();
	}

	private void GoTeach() {
		// _pos holds only the last GuideTarget spawned, because dialogue steps never assign it.
		_pos.ExRemoveAllChildren();
		switch(this.GetNowTypeId) {
		case GuideType.GUIDE:
			_pos = GuideTarget.addObject(this.gameObject,this.GetNowContentId,StepCount);
			break;
		case GuideType.DIALOGUE:
			CoroutineV2.StartCoroutine(this.addDialogue());
			break;
		}
	}

	IEnumerator addDialogue() {
		var sec = 0.1f;
		// The wait is 0.1 seconds unless a listed id and step pair matches, for example
		// OPERATION_102 at step 4 waits 3 seconds.
		if(_id == GuideStep.OPERATION_101 && _step == 4) {
			sec = 1.5f;
		}
		if(_id == GuideStep.OPERATION_102 && _step == 2) {
			sec = 1f;
		}
		if(_id == GuideStep.OPERATION_102 && _step == 4) {
			sec = 3f;
		}
		yield return new WaitForSeconds(sec);
		GuideDialogue.addObject(this.gameObject,this.GetNowContentId,StepCount,true);
	}

	private GuideType GetNowTypeId {
		get{ return (GuideType)(int)PBSettingsV3.Tutorial.Operation[(int)_id].Type[_step]; }
	}

	private int GetNowContentId {
		get {return (int)PBSettingsV3.Tutorial.Operation[(int)_id].Content[_step];}
	}

	private void StepCount() {
		// With five Type entries, finishing step 4 (4+1 >= 5) ends the tutorial instead of
		// advancing.
		if(_step+1 >= PBSettingsV3.Tutorial.Operation[(int)_id].Type.Count) {
			UserData.SetGuideOperateUIRecord(_id);
			Destroy(this.gameObject);
		}else {
			_step++;
			GoTeach();
		}
	}

	static public void CheckGuideOperation(GuideStep id) {
		if(!UserData.IsInGuideOperateUI(id))
			GuideOperationUI.addObject(MainControl.NowCanvas,id);
	}
}
