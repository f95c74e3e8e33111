/*
 * Hero picker for one slot of a citadel defense team. addObject instantiates the prefab and stores
 * the UI data, which must be a CitadelUIData because ThisUIData is an as-cast. Show records the
 * slot index and return callback, resets the selection, and hands the filter data and list to
 * TeamEditHero with OnClickSmallCard as the card click handler. A first click selects a card and
 * shows it compared with the previously used player; clicking it again, or pressing change, writes
 * the choice into TempDefenseTeamData, sets the update and save flags, plays a sound and calls the
 * return callback. While enabled, big card lock updates refresh the matching cards' lock labels.
 */
using System;
using System.Linq;
using UnityEngine;
using static Common.Data.PBDatas;
using HeavyDutyInspector;
using UnityEngine.UI;
using System.Collections.Generic;
using Common.Players;
using Engine.Datas;
using DG.Tweening;
using Common.Data;
using Assets.Common.Scripts.Datas;
using Assets.Common.Scripts.Datas.UIData;
using static Common.UI.PlayerBigCardV2;
using Dialogue;
using Common.Audio;

public class CitadelChooseHero  : MonoBehaviour {
	[HeavyDutyInspector.Comment("球員數量",HeavyDutyInspector.CommentType.Info)]
	public Text PlayersNum;
	[HeavyDutyInspector.Comment("選單物件",HeavyDutyInspector.CommentType.Info)]
	public ScrollRectV2 LayoutGroup;
	[HeavyDutyInspector.Comment("篩選Title",HeavyDutyInspector.CommentType.Info)]
	public Text SelectTitle;
	[HeavyDutyInspector.Comment("選擇按鈕",HeavyDutyInspector.CommentType.Info)]
	public ButtonEx2 SelectBtn;
	[HeavyDutyInspector.Comment("下方檢視比較面板",HeavyDutyInspector.CommentType.Info)]
	public EditHeroCompare ComparePanel;
	private Action _clickReturn;
	public BaseUIData _uiData;
	private int _changeIndex;
	public string _changePid;
	private IList<string> _playerList;
	private static Action<EditCitadelCard> arm;

	/// <summary>
	/// Loads the prefab from Resources, adds it under parent and runs init on it; Show must be
	/// called afterwards to fill the list.
	/// </summary>
	public static GameObject addObject(GameObject parent, BaseUIData data) {
		GameObject prefab = Resources.Load("Citadel/Prefab/CitadelChooseHeroPf") as GameObject;
		GameObject go= parent.ExAddChild(prefab);
		go.transform.GetComponent<CitadelChooseHero>().init(data);
		return go;
	}

	private void init(BaseUIData data) {
		_uiData = data;
		SelectBtn.interactable = false;
		ComparePanel.Clear();
	}

	public void OnEnable()
	{
		BigCardEvent.AddCallback(PlayerBigCardEventType.Update_Lock, UpdateFromPlayerBigCard);
	}

	public void OnDisable()
	{
		BigCardEvent.RemoveCallback(PlayerBigCardEventType.Update_Lock, UpdateFromPlayerBigCard);
	}

	private void setPlayerList() {
		PlayersNum.text = PlayerData.GetPlayerNumStr;
	}

	private CitadelUIData ThisUIData => _uiData as CitadelUIData;
	
	public void Show(int changeIndex,  Json list, Action returnCall) {
		Common.Players.PlayerDB oldPlayer = Common.Data.PBDatas.PlayerData.GetPlayerByPlayerId(ThisUIData.BeforeUsedPID);
		_changeIndex = changeIndex;
		_clickReturn = returnCall;
		TeamEditHero teamEditHero = gameObject.GetComponent<TeamEditHero>();
		_changePid = string.Empty;
		SelectBtn.interactable = false;
		teamEditHero.init(ThisUIData.FilterData, list, new Action<object[]>(OnClickSmallCard), returnCall);

	}

	public void OnClickSmallCard(object[] param) {
		SelectBtn.interactable = true;
		string clickPid = (string)param[0];

		string beforePid = ThisUIData.BeforeUsedPID;
		
		// True only when the clicked card is already the selected one, so a second click on the
		// same card confirms the change.
		bool needChange = _changePid == clickPid;

		ThisUIData.SelectPID = clickPid;

		_changePid = clickPid;
		
		// Example: click A shows the comparison, a second click on A commits it; if A is
		// BeforeUsedPID the second click only refreshes the comparison.
		if(needChange == true && beforePid != clickPid ) {
			clickChangePlayer();
		}
		else {
			updataInfo(clickPid);
		}
	}

	public void OnClickChange() {
		clickChangePlayer();
	}

	private void clickChangePlayer() {
		// The team list is edited in place; entries are compared as strings against the chosen
		// pid.
		var nowList = ThisUIData.TempDefenseTeamData;
		var isHave = false;
		var changeIndex = 0;

		// First search: is the chosen player already in the team, and at which position.
		for(var i = 0; i < nowList.Count; i++) {
			if((string)nowList[i] == _changePid) {
				isHave = true;
				changeIndex = i;
				break;
			}
		}
		var isSameCard = false;
		var sameIndex = 0;
		// Second search: a team member with the same CardOId, another copy of the same card; it
		// runs even when the first search succeeded.
		var sameCardOId = PlayerData.GetPlayerByPlayerId(_changePid).CardOId;
		for (var j = 0; j < nowList.Count; j++)
		{
			var player = PlayerData.GetPlayerByPlayerId((string)nowList[j]);
			var cardOId = player.CardOId;
			if (cardOId == sameCardOId)
			{
				isSameCard = true;
				sameIndex = j;
				break;
			}
		}

		if (isHave)
		{
			// Chosen player already in the team: swap positions. Team [A,B,C], slot 0, choose C
			// gives [C,B,A].
			var tempPid = nowList[changeIndex];
			var tempPid2 = nowList[_changeIndex];
			nowList[_changeIndex] = tempPid;
			nowList[changeIndex] = tempPid2;
		}
		else if (isSameCard)
		{
			// A copy of the same card is in the team: that position receives the slot's current
			// player and the slot receives the chosen one, so team [A,B,C'] with C sharing C's
			// CardOId, slot 0, choose C gives [C,B,A].
			var tempPid = _changePid;
			var tempPid2 = nowList[_changeIndex];
			nowList[sameIndex] = tempPid2;
			nowList[_changeIndex] = tempPid;
		}
		else
		{
			// Otherwise the slot is simply overwritten; the pid is parsed as an int before
			// becoming a Json value, so a non-numeric pid throws here.
			nowList[_changeIndex] = Json.Parse(int.Parse(_changePid));
			if (ThisUIData.BeforeUsedPID != _changePid)
			{
				DialogueManager.CheckAndShowDialogue(SID.EditController, MainControl.NowCanvas, new object[] { DialogueTriggerType.DefenseChangeHero });
			}
		}
		// Set in all three branches so the owning UI refreshes and saves the team after the return
		// callback.
		ThisUIData.UpdateTeamFlag = true;
		ThisUIData.SaveFlag = true;
		PBAudio.Play(AudioID.Replace);
		_clickReturn();
	}

	private void updataInfo(string pid) {
		// The comparison always shows the slot's previous player against the clicked one.
		var playerBig = PlayerData.GetPlayerByPlayerId(pid);
		var oldPlayer = PlayerData.GetPlayerByPlayerId(ThisUIData.BeforeUsedPID);
		ComparePanel.SetHeroCompare(oldPlayer, playerBig);
	}

	public void CallBack() {
	}
	public void SetCardBox(int index, GameObject go) {
	}
	
	private void UpdateFromPlayerBigCard(object[] obj = null)
    {
		// obj[0] must be the PlayerDB whose lock changed; only list items whose _pid matches it
		// are refreshed.
		var player = (PlayerDB)obj[0];
		var items =LayoutGroup.itemContainer.GetComponentsInChildren<EditCitadelCard>();
		var resultItem = items.Where(c => c._pid == player.PlayerId).ToList();
		resultItem.ForEach(c =>
        {
			c.UpdateLockLable();
		});
	}

}
