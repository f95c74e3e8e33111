/*
 * Runs the main tutorial chain. _init stores the id in UserData.TutorialId, resets the step and
 * shows the first entry of that tutorial's Type and Content lists. Each step is talking, target,
 * name entry or dialogue, and each calls StepCount when it is done. After the last step,
 * SaveAndCallback awaits SaveTutorialIdRequest except for ids 1, 2, 3, 5, 6 and 7. It then runs
 * the follow-up for that tutorial: a teach battle, the map, or the next tutorial on this same
 * object.
 */
using UnityEngine;
using System.Collections;
using System;
using Common.Settings;
using static Common.Data.PBDatas;

public class GuideUI : MonoBehaviour {

	private int _id ;
	private int _step;
	private GameObject _pos;

	public static GameObject addObject(GameObject parent,int id) {
		var asset = Resources.Load("prefabs/Guide/GuideUI",typeof(GameObject)) as GameObject;
		var obj = parent.ExAddChild(asset);
		obj.transform.GetComponent<GuideUI>()._init(id);
		return obj;
	}

	private void _init(int id) {
		UserData.TutorialId = (TutorialStep)id;
		_id = id;
		_step = 0;
		playNoviceFilm();
		GoTeach();
	}

	private void playNoviceFilm() {
	}

	private void GoTeach() {
		_pos.ExRemoveAllChildren();
		switch(this.GetNowTypeId) {
		case GuideType.TALKING:
			CoroutineV2.StartCoroutine(this.addTalkingObj());
			break;
		case GuideType.GUIDE:
			_pos = GuideTarget.addObject(this.gameObject,this.GetNowContentId,StepCount);
			break;
		case GuideType.NAME:
			CoroutineV2.StartCoroutine(this.addNameObj());
			break;
		case GuideType.DIALOGUE:
			CoroutineV2.StartCoroutine(this.addDialogue());
			break;
		}
	}

	IEnumerator addDialogue() {
		var sec = 0.1f;
		// Only tutorial 3 at step 4 waits 3 seconds. Every other dialogue waits 0.1 seconds.
		if(_id == 3 && _step == 4) {
			sec = 3f;
		}
		yield return new WaitForSeconds(sec);
		GuideDialogue.addObject(this.gameObject,this.GetNowContentId,StepCount,true);
	}

	IEnumerator addTalkingObj() {
		var sec = 0.1f;
		yield return new WaitForSeconds(sec);
		_pos = GuideMessage.addObject(this.gameObject,this.GetStringSet,Vector3.zero,StepCount,true);
	}

	IEnumerator addNameObj() {
		yield return new WaitForSeconds(0.6f);
		GuideEnterName.addObject(this.gameObject,StepCount);
	}

	private string[] GetStringSet {
		get {
			// Each Msg value of the talking set is an index into StringTalking, and the lines are
			// returned in set order.
			var set = PBSettingsV3.Tutorial.TalkingSet[GetNowContentId].Msg;
			var strs = new System.Collections.Generic.List<string>();
			foreach(var item in set) {
				strs.Add(PBSettingsV3.Tutorial.StringTalking[(int)item.Value].Msg);
			}
			return strs.ToArray();
		}
	}

	private GuideType GetNowTypeId {
		get{ return (GuideType)(int)PBSettingsV3.Tutorial[_id].Type[_step]; }
	}

	private int GetNowContentId {
		get {return (int)PBSettingsV3.Tutorial[_id].Content[_step];}
	}

	private void StepCount() {
		if(_step+1 >= PBSettingsV3.Tutorial[_id].Type.Count) {
			CoroutineV2.StartCoroutine(this.SaveAndCallback());
		}else {
			_step++;
			GoTeach();
		}
	}

	private IEnumerator SaveAndCallback() {
		if(_id == 3 || _id == 5 || _id == 1 || _id == 2 || _id == 6 || _id == 7) {
			// yield return 0 just waits one frame, with no save request.
			yield return 0;
		}else {
			yield return CoroutineV2.StartCoroutine(MainMenuController.SaveTutorialIdRequest((TutorialStep)_id));
		}
		this.GetTutorialCallback()();
	}

	private System.Action GetTutorialCallback() {
		switch((TutorialStep)_id) {
		case TutorialStep.BATTLE_1:
			return firstBattleGuide1;
		case TutorialStep.BATTLE_2:
			return firstBattleGuide2;
		case TutorialStep.DRAW_CARD:
			return GoMap;
		case TutorialStep.EDIT_TEAM:
			// EDIT_TEAM also removes the first entry of LastSceneQueue before showing the map.
			MainMenuController.LastSceneQueue.RemoveAt(0);
			return GoMap;
		default :
			return GoNextTutorial;
		}
	}

	private void firstBattleGuide1() {
		CoroutineV2.StartCoroutine(Battle.View.BVController.GetBattleTeachData(BattleType.TEACH_1));
	}

	private void firstBattleGuide2() {
		CoroutineV2.StartCoroutine(Battle.View.BVController.GetBattleTeachData(BattleType.TEACH_2));
	}

	private void GoMap() {
		CoroutineV2.Single(MainMenuController.ShowTheme(SID.MapController)).Start();
	}

	private void GoNextTutorial() {
		// The chain ends when _id equals TotalKeysNum. For example, with 7 keys, finishing
		// tutorial 7 destroys this object and pops the map activity instead of calling _init(8).
		if(_id != PBSettingsV3.Tutorial.TotalKeysNum) {
			_init(_id+1);
		} else {
			Destroy(this.gameObject);
			MapController.PopActivity();
		}
	}
}
