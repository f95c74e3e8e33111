/*
 * Highlights a scene object during a tutorial by adding a copy of it above a mask and rewiring the
 * copy's clicks. _init hides the mask and starts DelayCloneObj. After a delay that depends on the
 * id, the code looks the target up by name in GetTargetObj, and retries the delay loop while it is
 * missing. Once the target is found, the mask is shown and the copy is activated at the end of the
 * frame, at either a fixed position or the target's own. A pointing finger is added and click
 * handlers are set per id. Each handler performs the real action and then calls OnClick, which
 * destroys this overlay and invokes Callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using static Common.Data.PBDatas;

public class GuideTarget : MonoBehaviour {

	[HeavyDutyInspector.Comment("CanvasGroup", HeavyDutyInspector.CommentType.Info)]
	public CanvasGroup			_group;
	/// <summary>
	/// _id drives every switch below: the target name, the delay, the position, the finger and the
	/// click wiring. Ids 1–14 and 101–106 have cases.
	/// </summary>
	private int 				_id;
	public System.Action		Callback {get;set;}
	public UnityEngine.UI.Button.ButtonClickedEvent OnClickUp;

	public static GameObject addObject(GameObject parent,int id,System.Action callback = null) {
		var asset = Resources.Load("prefabs/Guide/GuideTarget",typeof(GameObject)) as GameObject;
		var obj = parent.ExAddChild(asset);
		obj.transform.GetComponent<GuideTarget>()._init(id,callback);
		return obj;
	}

	private void _init(int id,System.Action callback) {
		_id = id;
		this.Callback = callback;
		this.SetMaskAlpha(false);
		// Coroutines started through Single(...).Start(this) are tied to this component, and
		// OnDisable stops them.
		CoroutineV2.Single(DelayCloneObj()).Start(this);
	}

	private void SetMaskAlpha(bool status) {
		_group.alpha = status ? 1: 0;
	}
	
	private void checkSceneLoadComplete() {
		var clone = GetTargetObj;
		// A null result means the target is missing or not ready yet. The delay is restarted with
		// no retry limit, so polling continues until the target appears or the component is
		// disabled.
		if(clone == null) {
			CoroutineV2.Single(DelayCloneObj()).Start(this);
			return;
		}
		
		this.SetMaskAlpha(true);
		this.setCloneObj(clone);
	}

	IEnumerator DelayCloneObj() {
		var sec = 0.3f;
		// The default wait is 0.3 seconds. Id 11 waits 3.5 seconds only while the tutorial id is
		// MAP, otherwise 0.3.
		switch(_id) {
		case 5:
			sec = 1f;
			break;
		case 11:
			if(UserData.TutorialId == TutorialStep.MAP)
				sec = 3.5f;
			break;
		case 10:
			sec = 0.5f;
			break;
		case 12:
			sec = 0.8f;
			break;
		}
		yield return new WaitForSeconds(sec);
		checkSceneLoadComplete();
	}
	
	private void setCloneObj(GameObject clone) {
		GameObject obj = this.gameObject.ExAddChild(specialProssObj(clone));
		// The copy stays inactive until DelaySetPosition runs at the end of the frame.
		obj.SetActive(false);
		CoroutineV2.Single(DelaySetPosition(obj,clone)).Start(this);
	}
	
	IEnumerator DelaySetPosition(GameObject obj,GameObject clone) {
		yield return new WaitForEndOfFrame();
		obj.SetActive(true);
		// transform.position is in world space, so ids 2, 10, 12 and 13 get fixed world
		// coordinates. Any other id sits exactly over the target.
		obj.transform.position = GetObjPosition(clone);

		var bt = obj.GetComponent<UnityEngine.UI.ButtonEx>();
		if(bt!=null) {
			// A ButtonEx already on the copy is made to close the guide, and addClick then adds
			// the real action for each id.
			bt.onClick.AddListener(OnClick);
		}
		
		addClick(obj);
		// The finger offset is zero except for ids 12 and 13. It points LD for id 2 and RD for
		// every other id.
		TunchHereFinger.Create(obj,GetFingerPosition,GetFingerDirect);
	}

	public FingerDirection GetFingerDirect {
		get {
			switch(_id) {
			case 2:
				return FingerDirection.LD;
			default:
				return FingerDirection.RD;
			}
		}
	}

	private GameObject specialProssObj(GameObject obj) {
		// For id 101 this deactivates the found scene object itself before it is copied, so the
		// copy also starts inactive.
		if(_id == 101)
			obj.SetActive(false);
		return obj;
	}

	private Vector3 GetObjPosition(GameObject obj) {
		switch(_id) {
		case 2:
			return new Vector3(190,-354);
		case 10:
			return new Vector3(245,-103);
		case 12:
			return new Vector3(-365,270);
		case 13:
			return new Vector3(-335,125);
		}
		return obj.transform.position;
	}

	private Vector3 GetFingerPosition {
		get {
			switch(_id) {
			case 12:
				return new Vector3(368,-125);
			case 13:
				return new Vector3(335,108);
			}
			return Vector3.zero;
		}
	}
	
	private void addClick(GameObject obj) {
		switch(_id) {
		case 5:
			// BtnHero loses its ButtonEx so that only the long-press click stays. BtnArmy is
			// removed entirely.
			Destroy(obj.transform.FindChild("BtnHero").GetComponent<UnityEngine.UI.ButtonEx>());
			Destroy(obj.transform.FindChild("BtnArmy").gameObject);
			var bt = obj.transform.FindChild("BtnHero").GetComponent<LongPressButton>();
			bt.OnClick.AddListener(OnClick);
			bt.OnClick.AddListener(clickHero);
			break;
		case 6:
			obj.transform.GetComponentInChildren<LongPressButton>().OnClick.AddListener(OnClick);
			obj.transform.GetComponentInChildren<LongPressButton>().OnClick.AddListener(clickSmallCard);
			break;
		case 8:
			// The copy's button drops the original MapStageBtn handler and opens the jigsaw map
			// instead. The real m100 object is then hidden.
			obj.transform.GetComponent<UnityEngine.UI.ButtonEx2>().onClick.RemoveListener(GetTargetObj.GetComponent<MapStageBtn>().OnClick);
			obj.transform.GetComponent<UnityEngine.UI.ButtonEx2>().onClick.AddListener(clickMap);
			GetTargetObj.SetActive(false);
			break;
		case 9:
			// The gray overlay and the JigsawGrayClick component are removed, so a plain ButtonEx
			// with no transition takes the click.
			Destroy(obj.transform.FindChild("MapGray").gameObject);
			Destroy(obj.transform.FindChild("Jigsaw").FindChild("p1").GetComponent<JigsawGrayClick>());
			var btn = obj.AddComponent<UnityEngine.UI.ButtonEx>();
			btn.transition = UnityEngine.UI.Selectable.Transition.None;
			btn.onClick.AddListener(clickJigsaw);
			btn.onClick.AddListener(OnClick);
			break;
		case 10:
			CoroutineV2.Single(addButtonComponent(obj,clickResource)).Start(this);
			break;
		case 11:
			Destroy(obj.transform.FindChild("MapGray").gameObject);
			Destroy(obj.transform.FindChild("Jigsaw").FindChild("p1").GetComponent<JigsawGrayClick>());
			// The effect child is present only sometimes, so it is checked before it is destroyed.
			if(obj.transform.Find("JigsawPuzzleInEffect(Clone)")!=null){
				Destroy(obj.transform.FindChild("JigsawPuzzleInEffect(Clone)").gameObject);
			}

			var btn1 = obj.AddComponent<UnityEngine.UI.ButtonEx>();
			btn1.transition = UnityEngine.UI.Selectable.Transition.None;
			obj.transform.GetComponent<UnityEngine.UI.ButtonEx>().onClick.AddListener(clickJigsaw);
			obj.transform.GetComponent<UnityEngine.UI.ButtonEx>().onClick.AddListener(OnClick);
			break;
		case 12:
			// For id 12, both the copy and its Front/BtnGo child run OnSelectStage.
			CoroutineV2.Single(addButtonComponent(obj,OnSelectStage)).Start(this);

			var goBtn = obj.transform.FindChild("Front/BtnGo");
			if(goBtn!=null) {
				CoroutineV2.Single(addButtonComponent(goBtn.gameObject,OnSelectStage)).Start(this);
			}
			break;
		case 13:
			CoroutineV2.Single(addButtonComponent(obj,OnSelectFriend)).Start(this);
			break;
		case 14:
			CoroutineV2.Single(addButtonComponent(obj,clickBattle)).Start(this);
			break;
		case 101:
			CoroutineV2.Single(addButtonComponent(obj,OnClickBoat)).Start(this);
			break;
		case 102:
			CoroutineV2.Single(addButtonComponent(obj,OnSelectIsland)).Start(this);
			break;
		case 103:
			CoroutineV2.Single(addButtonComponent(obj,OnSelectStageBtn)).Start(this);
			break;
		case 104:
			Destroy(obj.transform.GetComponent<JigsawGrayClick>());
			CoroutineV2.Single(addButtonComponent(obj,OnClick1101109Jg)).Start(this);
			break;
		case 105:
			CoroutineV2.Single(addButtonComponent(obj,clickResource2)).Start(this);
			break;
		case 106:
			Destroy(obj.transform.GetComponent<JigsawGrayClick>());
			CoroutineV2.Single(addButtonComponent(obj,OnClick1101104Jg)).Start(this);
			break;
		}
	}

	private void OnClickBoat() {
		// The WorldTransport UI is parented to the GuideOperationUI clone, which is found by its
		// name.
		WorldTransport.addObject(GameObject.Find("GuideOperationUI(Clone)"));
		OnClick();
	}

	private void OnClick1101109Jg() {
		GameObject.Find("m1011").transform.GetComponent<JigsawMap>().OnClickCondition(9,101109);
		OnClick();
	}

	private void OnClick1101104Jg() {
		GameObject.Find("m1011").transform.GetComponent<JigsawMap>().OnClickCondition(4,101104);
		OnClick();
	}

	private void OnSelectStage() {
		this.clickStage();
		OnClick();
	}

	private void OnSelectFriend() {
		this.clickFriend();
		OnClick();
	}

	private void OnSelectIsland() {
		MapController.ThisUIData.WorldIndex = 1;
		MapController.ThisUIData.IslandIndex = 1;
		Destroy(GameObject.Find("WorldTransport(Clone)").gameObject);
		GameObject.Find("MapController").GetComponent<MapController>().SetIsland();
		OnClick();
	}

	private void OnSelectStageBtn() {
		GameObject.Find("m101").GetComponent<MapStageBtn>().OnClick();
		OnClick();
	}

	/// <summary>
	/// Removes any ButtonEx2 or ButtonEx first. Destroy is deferred until after the current update,
	/// so the code waits until the end of the frame and only then adds a fresh ButtonEx with
	/// Animation transition and the given handler.
	/// </summary>
	IEnumerator addButtonComponent(GameObject obj,UnityEngine.Events.UnityAction clickEvent) {
		if(obj.transform.GetComponent<UnityEngine.UI.ButtonEx2>()!= null) {
			Destroy(obj.transform.GetComponent<UnityEngine.UI.ButtonEx2>());
		}
		
		if(obj.transform.GetComponent<UnityEngine.UI.ButtonEx>()!= null) {
			Destroy(obj.transform.GetComponent<UnityEngine.UI.ButtonEx>());
		}

		yield return new WaitForEndOfFrame();
		obj.gameObject.AddComponent<UnityEngine.UI.ButtonEx>();
		obj.GetComponent<UnityEngine.UI.ButtonEx>().transition = UnityEngine.UI.Selectable.Transition.Animation;
		obj.GetComponent<UnityEngine.UI.ButtonEx>().onClick.AddListener(clickEvent);
	}

	private void clickHero() {
		var data = (Assets.Common.Scripts.Datas.UIData.EditUIData)Common.Data.PBDatas.UIDatas.UI(SID.EditController);
		data.ChangeIndex = 0;
		data.EditEvent.DispatchCallback(Assets.Common.Scripts.Event.EditDataEvent.EditDataType.CHANGE_PLAYER_UI,EditController.UIType.Hero);
	}

	private void clickSmallCard() {
		GetTargetObj.GetComponent<EditSmallCard>().OnClick();
	}
	
	private void clickMap() {
		JigsawController.OpenJigsawMap(GuideMapId,-1,SID.MainMenuController);
	}

	private int GuideMapId {
		// The stage id comes from StringCommon entry 25 as text. Convert.ToInt32 throws if that
		// text isn't numeric.
		get{return Convert.ToInt32(PBSettingsV3.Map.StringCommon[25].Msg);}
	}

	private int GuideJigsawId {
        get{return Convert.ToInt32(PBSettingsV3.Map.StringCommon[26].Msg);}
    }

	public void clickJigsaw() {
		GetTargetObj.GetComponent<JigsawMap>().OnClickCondition(1,this.GuideJigsawId);
	}

	private void clickResource() {
		GameObject.Find("item [0]").GetComponent<AchieveUnlock>().OnClickResource();
	}

	private void clickResource2() {
		GameObject.Find("item [1]").GetComponent<AchieveUnlock>().OnClickResource();
		// Besides pressing the second resource item, this marks OPERATION_102 as done in UserData.
		UserData.SetGuideOperateUIRecord(GuideStep.OPERATION_102);
	}

	private void clickStage() {
		GameObject.Find("item [0]").GetComponent<FootholdBattleInfo>().OnClickStage();
	}

	private void clickFriend() {
		GameObject.Find("item [0]").GetComponent<BattleReadyFriendInfo>().OnClick();
	}

	private void clickBattle() {
		GameObject.Find("BattleReadyTeamCheck(Clone)").GetComponent<BattleReadyTeamCheck>().OnGoBattle();
	}
	
	public void OnDisable() {
		// Stopping coroutines here keeps pending retries and delayed setup from running after the
		// overlay is disabled or destroyed.
		CoroutineV2.StopCoroutinesBy(this,true);
	}

	public void OnClick() {
		// Destroy takes effect later, so Callback still runs. The owner's StepCount may then spawn
		// the next step under the same parent.
		Destroy(this.gameObject);
		if(Callback!=null)
			Callback();
	}

	private GameObject GetTargetObj {
		get {
			// Ids 5, 9 and 11 return null until extra readiness checks pass: the hero card's
			// texture is set, no JigsawSwitchLoading clone exists, and jigsaw1 is active.
			var targetName = string.Empty;
			switch(_id) {
			case 1:
				targetName = "Button_CardPack";
				break;
			case 2:
				targetName = "ButtonOne";
				break;
			case 3:
				targetName = "Button_Team";
				break;
			case 4:
				targetName = "Button_TeamEditor";
				break;
			case 5:
				targetName = "EditController/EditMain/heroContainer/HeroPoint (0)/EditHeroCard(Clone)";
				var hero = GameObject.Find(targetName);
				if(hero!=null) {
					// The hero card exists but its texture isn't loaded yet, so it counts as not
					// ready.
					if(hero.GetComponent<Assets.Edit.Scripts.EditHeroCard>().UIImage.texture.ExIsNull())
						return null;
				} else {
					return null;
				}
				break;
			case 6:
				targetName = "item [5]";
				break;
			case 7:
				targetName = "Button_Ok";
				break;
			case 8:
				targetName = "m100";
				break;
			case 9:
				if(GameObject.Find("Jigsaw/Content/m1001") && GameObject.Find("JigsawSwitchLoading(Clone)").ExIsNull()) {
					targetName = "Jigsaw/Content/m1001";
				} else {
					return null;
				}
				break;
			case 10:
				targetName = "BtnOK";
				break;
			case 11:
				var item = GameObject.Find("jigsaw1(Clone)");
				if(item && GameObject.Find("JigsawSwitchLoading(Clone)").ExIsNull()) {
					if(!item.activeSelf)
						return null;
					targetName = "Jigsaw/Content/m1001";
				} else {
					return null;
				}
				break;
			case 12:
				targetName = "item [0]";
				break;
			case 13:
				targetName = "item [0]";
				break;
			case 14:
				targetName = "Button_Fight";
				break;

			case 101:
				targetName = "Button_Transfer";
				break;
			case 102:
				targetName = "btn111";
				break;
			case 103:
				targetName = "m101";
				break;
			case 104:
				targetName = "p9";
				break;
			case 105:
				targetName = "BtnOK";
				break;
			case 106:
				targetName = "p4";
				break;
			}
			return GameObject.Find(targetName);
		}
	}
}
