/*
 * Runs a screen where the user picks one hero card to upgrade (the eater) and up to three other
 * cards as material, then sends that choice to the server. The stage moves through
 * EvolutionStatus: Eater while choosing the card to upgrade, Evo while choosing materials, and
 * Sucess after a successful server reply. Every selection change goes through AddEvo or RemoveEvo.
 * These call UpdataEvoPlayer to rebuild the scroll list and UpdateEnhanceInfo to refresh the
 * button, cost, energy bar, material items and status text. GetCurrentStatus works out from the
 * eater's Born, Break and Star whether it can evolve, break, do both or do neither, and most
 * checks branch on that result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using UniLinq;
using Common.Data;
using static Common.Data.PBDatas;
using Common.Settings;
using Common.Audio;
using Engine.Net;
using Engine.Stage;
using Engine.Resource;
using Common.Resource;
using Assets.Common.Scripts.Datas.UIData;
using SimpleJSON;
using Common.Players;
using static Common.UI.PlayerBigCardV2;
using DebugModels;

public class EvolutionMain : Assets.Common.Scripts.Stage.BaseUIStage
{
	public override SID NowSID { get { return SID.EvolutionController; } }
	//設定區
	[Comment("選單物件", CommentType.Info)]
	public ScrollRectV2 LayoutGroup;
	[Comment("下方裝卡片容器", CommentType.Info)]
	public GameObject CardsContainer;
	[Comment("轉生鈕", CommentType.Info)]
	public Button EvolutionBtn;
	[Comment("提示有無球員素材", CommentType.Info)]
	public GameObject HintObj;
	[Comment("轉生角色位置", CommentType.Info)]
	public GameObject EaterPosition;
	/// <summary>
	/// Found under EaterPosition in AwakeStage; its PID and PlayerInfo describe the chosen eater
	/// and are empty or null while none is picked, which many members test before reading eater
	/// data.
	/// </summary>
	public BoxSmallCard EaterCard { get; private set; }
	[Comment("轉生角色已達轉生上限制", CommentType.Info)]
	public GameObject EaterLimit;

	[Comment("材料容器", CommentType.Info)]
	public EvoMaterialItemObj[] MaterialObjs;
	[Comment("材料卡片容器", CommentType.Info)]
	public GameObject[] MaterialCards;

	[Comment("消耗的金額", CommentType.Info)]
	public Text CostTxt;
	[Comment("篩選Title", CommentType.Info)]
	public Text SelectTitle;
	[Comment("請選擇下方英雄/素材", CommentType.Info)]
	public Text SelectInfoTitle;
	[Comment("轉生能量文字", CommentType.Info)]
	public Text EvoValueTxt;
	//新ＵＩ
	//------更新素材文字
	[Comment("素材區的文字提示", CommentType.Info)]
	public Text StatusTxt;
	[Comment("突破", CommentType.Info)]
	public PlayerBreakItem BreakItem;
	//------進化豆子
	[Comment("轉生能量Bar 三個能量點版本", CommentType.Info)]
	public EvolutionEnergy EnergyItem;
	[Comment("尚可突破{1}次  文字欄位", CommentType.Info)]
	public Text BreakOnlyTxt;
	//放大
	[Comment("", CommentType.Info)]
	public GameObject Magnifier;
	//Cache
	private int _evoRate;
	/// <summary>
	/// _selectPlayerIDList holds the chosen material IDs in pick order, at most three; _nowList
	/// backs the scroll view and is indexed by SetCardBox.
	/// </summary>
	private List<string> _selectPlayerIDList, _nowList;
	/// <summary>
	/// Current phase of the stage; only SwitchEvolutionStatus assigns it, and list building, hints
	/// and click handling all switch on it.
	/// </summary>
	private EvolutionStatus _currectStatus;
	private EvoUIData _uiData;
	/// <summary>
	/// String-table index shown by checkListHint when the list is empty, chosen per phase.
	/// </summary>
	private int _hintID;

	//一般進化素材狀態
	public enum EvolutionPleyerStatus
	{
		/// <summary>
		/// Null is returned when no eater is set or the phase is neither Evo nor Sucess.
		/// </summary>
		Null,
		//能夠突破＋進化
		Evo_Break,
		//只能進化
		Evo,
		//只能突破
		Break,
		//最大值，無法再吃素材
		Max,
	}
	//狀態值
	public enum EvolutionStatus
	{
		/// <summary>
		/// NotEnough is handled like Evo when building the list but has its own empty-list hint.
		/// </summary>
		Eater,
		Evo,
		Sucess,
		NotEnough
	}

	//進化素材狀態
	//吃突破素材狀態

	//Evo:每個英雄卡擁有不同的EvoRate,要角進化的時候比素材角色的EvoRate總和

	public override void AwakeStage()
	{
		// All setup sits behind the connection check, so without a server the lists and UI data
		// stay unset.
		if (NetManager.IsConnectToServer())
		{
			PBAudio.Play(AudioID.BG_EditPage);
			EaterCard = EaterPosition.transform.FindChild("BoxSmallCard").GetComponent<BoxSmallCard>();
			var guideData = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.EDIT_TEAM, GuideBook.SubPageType.Evolution);
			UITitle.CreateTitle(gameObject, PBSettingsV3.String[1361].Msg, OnReturn, guideData);
			_selectPlayerIDList = new List<string>();
			_nowList = new List<string>();
			// When the UI data already carries an eater ID, the stage skips the Eater phase and
			// opens directly on material picking for that card.
			_uiData = UIData as EvoUIData;
			if (!_uiData.EvoPid.ExIsNullOrEmpty())
			{
				SelectEater(_uiData.EvoPid);
			}
			else
			{
				SwitchEvolutionStatus(EvolutionStatus.Eater);
			}
			GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.Evolution);
			// HideStage removes this same callback, so the two calls must stay paired.
			BigCardEvent.AddCallback(PlayerBigCardEventType.Update_Lock, UpdateFromPlayerBigCard);
		}
	}
	/// <summary>
	/// Enables the button only when at least one material is picked, the status is not Max and no
	/// listed material item is short. Money affects only the cost colour, not the button.
	/// </summary>
	void updateEvoBtn()
	{
		//檢查是否可按
		if (_selectPlayerIDList.Count > 0 && GetCurrentStatus != EvolutionPleyerStatus.Max && enoughMaterial)
		{
			if (GetCurrentStatus == EvolutionPleyerStatus.Break)
			{
				EvolutionBtn.interactable = true;
			}
			else
			{
				// A pure break needs no energy. Every other status needs the summed material
				// energy plus the eater's EvolutionBase to reach the goal.
				var enough = GetFoodsEvolutionRate + EaterCard.PlayerInfo.EvolutionBase >= GerNeedEvolutionValue(EaterCard.PlayerInfo);
				EvolutionBtn.interactable = enough;
			}
			int moneyLimit = PBDatas.UserData.Money;
			// Cost is the per-card price for the eater's Born times the number of materials; for
			// example a price of 500 with three materials gives 1500.
			int cost = PBSettingsV3.Fixed.GetEvolutionCost(EaterCard.PlayerInfo.Born) * _selectPlayerIDList.Count;
			if (moneyLimit >= cost)
			{
				CostTxt.text = cost.ToString();
			}
			else
			{
				// Rich-text colour tag marks a cost above the user's money.
				CostTxt.text = "<color='#ff3a3a'>" + cost + "</color>";
			}
		}
		else
		{
			EvolutionBtn.interactable = false;
			CostTxt.text = "0";
		}
	}

	/// <summary>
	/// Called by the scroll view for each visible row index; with an empty list it returns before
	/// indexing.
	/// </summary>
	public void SetCardBox(int index, GameObject go)
	{
		if (_nowList.Count <= 0)
			return;

		var pid = _nowList[index];
		bool isSelect = _selectPlayerIDList.Contains(pid);
		bool isInTeam = PBDatas.PlayerData.IsInNowTeam(pid);
		var card = go.GetComponent<BoxSmallCard>();
		if (_currectStatus == EvolutionStatus.Eater)
		{
			card.SetBoxData(pid, clickBoxCard, isInTeam, isSelect);

			//記錄這次的點選物件
			ThisUIData.ScrollIndex = LayoutGroup.currentPageIndex;
			ThisUIData.ItemIndexOffset = LayoutGroup.itemIndexOffset;
		}
		else
		{
			//有沒有被使用中
			card.SetEvolutionBoxData(pid, clickBoxCard, isInTeam, isSelect);
		}
	}

	protected void clickBoxCard(object[] param)
	{
		// param[0] is the player ID; param[1], the clicked card, is read only in the Evo phase.
		string pid = (string)param[0];
		switch (_currectStatus)
		{
			case EvolutionStatus.Eater:
				SelectEater(pid);
				UpdateEnhanceInfo();
				break;
			case EvolutionStatus.Evo:
				var boxSmallCard = (BoxSmallCard)param[1];
				//重複點擊等於取消
				if (boxSmallCard.IsSelect)
				{
					RemoveEvo(pid);
				}
				else
				{
					// An eater below the level cap for its Born cannot take any material.
					if (EaterCard.PlayerInfo.Level < PBSettingsV3.Fixed.GetMaxBornLevel(EaterCard.PlayerInfo.Born))
					{
						CommonMessage.createOkUI(PBSettingsV3.String[1378].Msg);
						return;
					}					
					//排除同ＩＤ不提示不讓吃　或　吃突破和被吃素材為同ＩＤ不提示不讓吃
					if (GetCurrentStatus == EvolutionPleyerStatus.Break
					   && (EaterCard.PlayerInfo.CardId != PBDatas.PlayerData.GetPlayerByPlayerId(pid).CardId
					   && PBDatas.PlayerData.GetPlayerByPlayerId(pid).Kind != PlayerKind.GODBEAST))
					{
						CommonMessage.createOkUI(PBSettingsV3.String[1400].Msg);
						return;
					}
					//選入副卡第三張時的規則判斷
					if (_selectPlayerIDList.Count >= 3)
						return;
					CheckAddEvo(pid);
				}
				break;
		}
	}

	/// <summary>
	/// Filtered materials sharing the eater's CardId; GetEvokList skips IDs in this list so they
	/// are not shown twice.
	/// </summary>
	List<string> _sameCidList = new List<string>();

	 /// <summary>
	 /// Builds the list as selected materials first, then same-card materials, then the rest, for
	 /// example selected [A], same-card [B], others [C, D] giving [A, B, C, D].
	 /// </summary>
	 void UpdataEvoPlayer()
	{
		_sameCidList.Clear();
		var temp = _selectPlayerIDList.Clone();
		// This runs after the Clear above, so GetEvokList still includes same-card players and
		// GetSameCidList can pick them out.
		var SameCidLists = GetSameCidList(GetEvokList()).Clone();
		_sameCidList = SortCardMethod.GetFilterList(SameCidLists, ThisUIData.FilterData);
		// The second GetEvokList call runs after _sameCidList is filled, so same-card players drop
		// out of filtList and appear only once.
		var filtList = SortCardMethod.GetFilterList(GetEvokList(), ThisUIData.FilterData);
		_sameCidList.AddRange(filtList);
		temp.AddRange(_sameCidList);
		_nowList = temp;
		LayoutGroup.itemCount = _nowList.Count;
	}

	/// <summary>
	/// 呼叫窗口
	/// </summary>
	public void OnClickFilter()
	{
		// UpdateSelectList is handed over as the callback so the list is rebuilt with the new
		// filter.
		PlayerClassifyUI.Show(ThisUIData.FilterData, UpdateSelectList);
	}

	private EvoUIData ThisUIData { get { return UIData as EvoUIData; } }

	/// <summary>
	/// In the Eater phase this filters _nowList, moves players in the current team to the front
	/// while keeping their order, and restores the saved scroll. In other phases UpdataEvoPlayer
	/// has already filtered the list, so only the count is set.
	/// </summary>
	private void FilterList()
	{
		//異動Title
		if (SelectTitle != null)
			SelectTitle.text = SortCardMethod.GetTitle(ThisUIData.FilterData.Type);
		if (_currectStatus == EvolutionStatus.Eater)
		{
			_nowList = SortCardMethod.GetFilterList(_nowList, ThisUIData.FilterData);
			var tempList = _nowList.Where(c => PlayerData.IsInNowTeam(c)).ToList();
			var otherList = _nowList.Where(c => !PlayerData.IsInNowTeam(c)).ToList();
			otherList.ForEach(c => tempList.Add(c));
			_nowList = tempList;
			LayoutGroup.itemCount = _nowList.Count;
			if (LayoutGroup.itemCount > 0)
			{
				if (_currectStatus == EvolutionStatus.Eater)
				{
					LayoutGroup.ScrollToItem(ThisUIData.ScrollIndex, false);
					LayoutGroup.itemIndexOffset = ThisUIData.ItemIndexOffset;
				}
				else
				{
					LayoutGroup.ScrollToItem(0, false);
				}
			}
		}
		else
		{
			LayoutGroup.itemCount = _nowList.Count;
		}
	}

	/// <summary>
	/// The phase is assigned first because UpdateSelectList and UpdateEnhanceInfo both read it.
	/// </summary>
	void SwitchEvolutionStatus(EvolutionStatus status)
	{
		_currectStatus = status;
		SelectInfoTitle.text = _currectStatus == EvolutionStatus.Eater ? PBSettingsV3.String[1390].Msg : PBSettingsV3.String[1391].Msg;
		UpdateSelectList();
		UpdateEnhanceInfo();
	}

	//監聽PlayerBigCardV2
	void UpdateFromPlayerBigCard(object[] obj = null)
	{
		// Lock changes matter only while materials are being picked.
		if (_currectStatus == EvolutionStatus.Eater)
			return;

		// obj[0] is cast to PlayerDB, so the event must pass the changed player first.
		var dat = (PlayerDB)obj[0];
		//先移除被改鎖定的player
		foreach (string pid in new List<string>(_selectPlayerIDList))
		{
			if (pid == dat.PlayerId
			   && dat.Lock)
			{
				RemoveEvo(pid);
			}
		}
		UpdateSelectList();
	}

	void UpdateSelectList()
	{
		switch (_currectStatus)
		{
			// Going back to eater choice drops all picked materials.
			case EvolutionStatus.Eater:
				_sameCidList.Clear();
				_selectPlayerIDList.Clear();
				_nowList = GetEaterList();
				break;
			case EvolutionStatus.Evo:
			case EvolutionStatus.NotEnough:
				// UpdataEvoPlayer replaces _nowList right after, and the saved scroll is reset so
				// the material list starts at the top.
				_nowList = GetEvokList();
				UpdataEvoPlayer();
				ThisUIData.ScrollIndex = 0;
				ThisUIData.ItemIndexOffset = 0;
				break;
			case EvolutionStatus.Sucess:
				_nowList.Clear();
				break;
		}

		// The magnifier is shown only once an eater is chosen.
		Magnifier.SetActive(_currectStatus == EvolutionStatus.Eater ? false : true);
		updateFilterList();
	}

	void updateFilterList()
	{
		FilterList();
		checkListHint();
	}

	/// <summary>
	/// Shows the hint only when the list is empty, with text picked by phase.
	/// </summary>
	void checkListHint()
	{
		HintObj.SetActive(false);
		if (_nowList.Count > 0)
			return;

		switch (_currectStatus)
		{
			case EvolutionStatus.Eater:
				_hintID = 1362;
				break;
			case EvolutionStatus.Evo:
				_hintID = 1363;
				break;
			case EvolutionStatus.Sucess:
				_hintID = 1384;
				break;
			case EvolutionStatus.NotEnough:
				_hintID = 1385;
				break;
		}
		HintObj.transform.FindChild("Text").GetComponent<Text>().text = PBSettingsV3.String[_hintID].Msg;
		HintObj.SetActive(true);
	}

	public System.Action OnReturn
	{
		get
		{
			// In the Eater phase, back clears the UI data and leaves for the team screen;
			// otherwise it drops the eater and returns to eater choice.
			return () =>
			{
				if (_currectStatus == EvolutionStatus.Eater)
				{
					_uiData.clear();
					CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.TeamController));
				}
				else
				{
					CancelEaterCard();
				}
			};
		}
	}

	public override IEnumerator ShowStage(SID fromSid, object[] param)
	{
		yield break;
	}

	public override IEnumerator HideStage()
	{
		// Unregisters the callback added in AwakeStage before the stage is destroyed.
		BigCardEvent.RemoveCallback(PlayerBigCardEventType.Update_Lock, UpdateFromPlayerBigCard);
		_uiData.clear();
		StageManager.DestoryStage(NowSID);
		yield break;
	}

	public override void EndStage()
	{
		ThisUIData.ScrollIndex = 0;
		ThisUIData.ItemIndexOffset = 0;
	}

	#region 基本更新畫面
	/// <summary>
	/// Lists heroes at the level cap for their Born that can still evolve (Born below the maximum
	/// for their Star) or still break (Break below Star).
	/// </summary>
	List<string> GetEaterList()
	{
		var pids = PlayerData.AllPlayers.Keys;
		List<string> list = new List<string>();
		for (int i = 0; i < pids.Length; ++i)
		{
			var info = new PlayerDB(pids[i], PlayerData.AllPlayers[pids[i]]);
			//可能被吃素材：英雄 ＆ 達到轉生上限 ＆ 尚未達到最大
			if (info.Kind == PlayerKind.HERO
			   && info.Level >= PBSettingsV3.Fixed.GetMaxBornLevel(info.Born))
			{
				//加入清單：可轉生 OR 尚未突破滿
				if (info.Born < PBSettingsV3.Fixed.GetEvolutionMaxBornLv(info.Star)
				   || info.Break < info.Star)
				{
					list.Add(info.PlayerId);
				}
			}
		}

		return list;
	}

	List<string> GetSameCidList(List<string> lists)
	{
		// Returns null when no eater is set.
		if (EaterCard.PlayerInfo == null)
			return null;
		var list = new List<string>();
		var mycid = EaterCard.PlayerInfo.CardId;
		foreach (string id in lists)
		{
			var pdb = new PlayerDB(id, PlayerData.AllPlayers[id]);
			if (pdb.CardId == mycid)
			{
				list.Add(id);
			}
		}

		return list;
	}

	//產生進化素材清單
	List<string> GetEvokList()
	{
		// Skips the eater itself, locked players, players of another Star, members of the team or
		// the defence team, and players already picked or already in _sameCidList; it keeps HERO,
		// GODBEAST and GODBEAST_NOBREAK kinds.
		var pids = PlayerData.AllPlayers.Keys;
		List<string> list = new List<string>();
		for (int i = 0; i < pids.Length; ++i)
		{
			if (EaterCard.PID.Equals(pids[i]))
				continue;
			// 	//鎖定的不行吃
			var info = new PlayerDB(pids[i], PlayerData.AllPlayers[pids[i]]);
			if (info.Lock)
				continue;
			// 	//品質錯誤的不行抓
			if (info.Star != EaterCard.PlayerInfo.Star)
				continue;

			// 	//不能吃隊養位置的人舞ㄛ
			if (PlayerData.IsInTeam(info.PlayerId))
				continue;
			if (PlayerData.IsInDefanceTeam(info.PlayerId))
				continue;
			// 	//只能吃英雄＆封印神獸＆非封印的神
			if (!_selectPlayerIDList.Contains(info.PlayerId) && !_sameCidList.Contains(info.PlayerId))
			{
				if (info.Kind == PlayerKind.HERO || info.Kind == PlayerKind.GODBEAST || info.Kind == PlayerKind.GODBEAST_NOBREAK)
				{
					list.Add(info.PlayerId);
				}
			}
		}
		return list;
	}
	#endregion

	#region 吃角色區
	//素材吃角部分===========================================
	void SelectEater(string pid)
	{
		// CancelEaterCard becomes the eater card's click callback, so tapping it returns to eater
		// choice. Material items refresh before the phase switch rebuilds the list.
		EaterCard.ResetCard();
		EaterCard.SetBoxData(pid, CancelEaterCard);
		updateMaterialInfo();
		SwitchEvolutionStatus(EvolutionStatus.Evo);
	}

	void CancelEaterCard(params object[] param)
	{
		// Does nothing when no eater is set.
		if (EaterCard.PID.ExIsNullOrEmpty())
			return;
		EaterCard.ResetCard();
		SwitchEvolutionStatus(EvolutionStatus.Eater);
		UpdateEnhanceInfo();
	}

	public void OnClearAllBtn()
	{
		CancelEaterCard();
	}
	#endregion

	#region 進化材料區
	void updateEaterInfo()
	{
		if (EaterCard.PlayerInfo != null)
		{
			EaterCard.UpdateCard();
		}
	}

	/// <summary>
	/// The rate comes from the fixed-settings entry at 2600 plus the material's Born, for example
	/// Born 2 reads entry 2602; only the material is read.
	/// </summary>
	int GetEvolutionRate(PlayerBase eater, PlayerBase evo)
	{
		var mul = PBSettingsV3.Fixed[2600 + evo.Born].Value;
		var result = (int)mul;
		return result;
	}

	/// <summary>
	/// Sum of GetEvolutionRate over the picked materials; 0 when there is no eater or no material.
	/// </summary>
	int GetFoodsEvolutionRate
	{
		get
		{
			if (EaterCard.PlayerInfo == null)
				return 0;

			var result = 0;
			foreach (string pid in _selectPlayerIDList)
			{
				result += GetEvolutionRate(EaterCard.PlayerInfo, PlayerData.GetPlayerByPlayerId(pid));
			}
			return result;
		}
	}

	/// <summary>
	/// The goal comes from the fixed-settings entry at 2609 plus the eater's Born, for example Born
	/// 1 reads entry 2610.
	/// </summary>
	int GerNeedEvolutionValue(PlayerBase eater)
	{
		var mul = PBSettingsV3.Fixed[2609 + eater.Born].Value;
		var result = (int)mul;
		return result;
	}

	void CheckAddEvo(string pid)
	{
		if (EaterCard.PlayerInfo == null)
		{
			CommonMessage.createOkUI(PBSettingsV3.String[1389].Msg);
			return;
		}

		//轉生達到最大值，也不是突破
		if (GetCurrentStatus == EvolutionPleyerStatus.Max)
		{
			CommonMessage.createOkUI(PBSettingsV3.String[1370].Msg);
			return;
		}
		//已在隊伍中
		if (PlayerData.IsInTeam(pid) || PlayerData.IsInDefanceTeam(pid))
			return;
		var player = PlayerData.GetPlayerByPlayerId(pid);
		//同ID素材判斷
		var sameCard = (EaterCard.PlayerInfo.CardId == player.CardId || player.Kind == PlayerKind.GODBEAST);
		// With Break already full (Evo state), same-card material needs a confirm before being
		// added.
		if (GetCurrentStatus == EvolutionPleyerStatus.Evo
		   && sameCard != false)
		{
			CommonMessage.createYesNoUI(PBSettingsV3.String[1374].Msg,
			(obj) =>
			{
				AddEvo(pid);
			}, null, PBSettingsV3.String[1368].Msg);
		}
		else
		{
			var need = GerNeedEvolutionValue(EaterCard.PlayerInfo);
			int evoBase = EaterCard.PlayerInfo.EvolutionBase;
			// EvolutionBase counts toward the goal here, as in updateEvoBtn. Once the goal is
			// met, only same-card or GODBEAST material is still taken, as a break after a confirm.
			if (GetFoodsEvolutionRate + evoBase >= need)
			{
				//英雄同ＩＤ
				if (sameCard)
				{
					// Rejects when the break would pass Star: with Star 5 and Break 3, one counted
					// pick gives 3+1+1=5 and is allowed, two give 6 and are refused.
					if (EaterCard.PlayerInfo.Break
					   + GetSameCidWithBreakGodbeastAmount + 1 > EaterCard.PlayerInfo.Star)
					{
						CommonMessage.createOkUI(PBSettingsV3.String[1387].Msg);
						return;
					}
					CommonMessage.createYesNoUI(PBSettingsV3.String[1386].Msg,
					(obj) =>
					{
						AddEvo(pid);
					}, null, PBSettingsV3.String[1388].Msg);
					return;
				}
				CommonMessage.createOkUI(PBSettingsV3.String[1387].Msg);
				return;
			}
			else if (GetCurrentStatus == EvolutionPleyerStatus.Break)
			{
				if (EaterCard.PlayerInfo.Break
					  + GetSameCidWithBreakGodbeastAmount + 1 > EaterCard.PlayerInfo.Star)
				{
					CommonMessage.createOkUI(PBSettingsV3.String[4406].Msg);
				}
				else
				{
					AddEvo(pid);
				}
			}
			else
			{
				AddEvo(pid);
			}
		}
	}

	/// <summary>
	/// Duplicate and count checks run again because confirm dialogs call this later. Labels, slots,
	/// list and panels are then refreshed in that order.
	/// </summary>
	void AddEvo(string pid)
	{
		PlayerDB player = PlayerData.GetPlayerByPlayerId(pid);
		if (!_selectPlayerIDList.Contains(pid) && _selectPlayerIDList.Count < 3)
		{
			_selectPlayerIDList.Add(pid);
			updateSelectLable(pid, true);
			CreatEvoMaterialCard();
			UpdataEvoPlayer();
			UpdateEnhanceInfo();
		}
	}

	/// <summary>
	/// Slots below the pick count show the material with CancelFoodCard as the tap callback; the
	/// remaining slots are reset.
	/// </summary>
	void CreatEvoMaterialCard()
	{
		for (int i = 0; i < 3; i++)
		{
			if (i < _selectPlayerIDList.Count)
			{
				var pools = MaterialCards[i].GetComponent<BoxSmallCard>();
				pools.SetBoxInfo(_selectPlayerIDList[i], CancelFoodCard);
			}
			else
			{
				MaterialCards[i].GetComponent<BoxSmallCard>().ResetCard();
			}
		}
	}

	void CancelFoodCard(params object[] param)
	{
		if (_selectPlayerIDList.Count == 0)
			return;

		// param[0] is the material ID; an empty ID is ignored.
		string id = (string)param[0];
		if (id == string.Empty)
			return;
		RemoveEvo(id);

		UpdateEnhanceInfo();
	}

	/// <summary>
	/// Unknown IDs are ignored; otherwise this refreshes the same views as AddEvo in the same
	/// order.
	/// </summary>
	void RemoveEvo(string pid)
	{
		if (_selectPlayerIDList.Contains(pid))
		{
			PlayerDB player = PlayerData.GetPlayerByPlayerId(pid);
			_selectPlayerIDList.Remove(pid);
			updateSelectLable(pid, false);
			CreatEvoMaterialCard();
			UpdataEvoPlayer();
			UpdateEnhanceInfo();
		}
	}

	/// <summary>
	/// Only cards currently instantiated under CardsContainer are searched, and only the first
	/// match is updated.
	/// </summary>
	void updateSelectLable(string pid, bool status)
	{
		var boxs = CardsContainer.GetComponentsInChildren<BoxSmallCard>();
		foreach (var item in boxs)
		{
			if (item.PID == pid)
			{
				item.SetSelect(status);
				break;
			}
		}
	}
	#endregion

	#region 轉生素材更新的統一身分
	/// <summary>
	/// The eater card updates first so the later steps read its current data.
	/// </summary>
	void UpdateEnhanceInfo()
	{
		updateEaterInfo();
		updateEvoBtn();
		updateMaterialInfo();
		UpdateEvoBreakItem();
		UpdateStatusTxt();
	}

	void updateMaterialInfo()
	{
		// After a successful evolution all material item slots are cleared.
		if (_currectStatus == EvolutionStatus.Sucess)
		{
			foreach (var item in MaterialObjs)
			{
				item.Clear();
			}
			return;
		}

		if (!EaterCard.PID.ExIsNullOrEmpty())
		{
			var size = MaterialObjs.Length;
			// Items for MaterialId fill slots in order with the eater's Star; slots past the list
			// length are cleared.
			var list = PBResource.GetResoureItemsFromConsumable(MaterialId);
			var len = list.Length;
			for (int i = 0; i < size; ++i)
			{
				if (i < len)
				{
					var item = list[i];
					MaterialObjs[i].InitialItemInfo(item, EaterCard.PlayerInfo.Star);
				}
				else
				{
					MaterialObjs[i].Clear();
				}
			}
		}
		else
		{
			// With no eater, the three material cards and all item slots are emptied.
			for (int i = 0; i < 3; i++)
			{
				MaterialCards[i].GetComponent<BoxSmallCard>().ResetCard();
			}
			MaterialObjs.ForEach(c => c.Clear());
		}
	}

	bool enoughMaterial
	{
		get
		{
			//只要一個材料不足就不能做轉生動作
			foreach (var item in MaterialObjs)
			{
				// Empty slots (no ItemInfo) do not block; any filled slot that is short does.
				if (!item.Enough && item.ItemInfo != null)
					return false;
			}
			return true;
		}
	}
	#endregion

	#region 卡片飛向Item
	/// <summary>
	/// Lifts items and cards by 60 over 0.3 s, then moves them to fixed points and scales them to
	/// zero over 0.2 s. The first group is started without waiting on it and a matching 0.3 s delay
	/// is used instead.
	/// </summary>
	IEnumerator FlyEffect()
	{
		var routines = new List<IEnumerator>();
		foreach (var obj in MaterialObjs)
		{
			if (obj.ItemObj != null)
				routines.Add(obj.ItemObj.transform.DOLocalMoveY(60, 0.3f).ExWaitForCompletion());
		}

		foreach (var obj in MaterialCards)
		{
			var card = obj.GetComponentInChildren<PlayerSmallCardV2>();
			if (card)
				routines.Add(card.transform.DOLocalMoveY(60, 0.3f).ExWaitForCompletion());
		}
		CoroutineV2.Parallel(routines).Start();
		yield return new WaitForSeconds(0.3f);

		routines = new List<IEnumerator>();

		foreach (var obj in MaterialObjs)
		{
			if (obj.ItemObj != null)
			{
				routines.Add(obj.ItemObj.transform.DOLocalMove(new Vector3(-244, 40), .2f).ExWaitForCompletion());
				routines.Add(obj.ItemObj.transform.DOScale(new Vector3(0, 0, 1), .2f).ExWaitForCompletion());
			}
		}

		foreach (var obj in MaterialCards)
		{
			var card = obj.GetComponentInChildren<PlayerSmallCardV2>();
			if (card)
			{
				routines.Add(card.transform.DOLocalMove(new Vector3(-244, -180), .2f).ExWaitForCompletion());
				routines.Add(card.transform.DOScale(new Vector3(0, 0, 1), .2f).ExWaitForCompletion());
			}
		}
		yield return CoroutineV2.Parallel(routines).Start();
		yield return new WaitForSeconds(0.2f);
	}
	#endregion

	#region 轉生動作
	/// <summary>
	/// Checks run in order: eater level cap, maximum status, player level for the next Born, then
	/// at least one material, before any confirm or request.
	/// </summary>
	public void OnEvolution()
	{
		//是否能轉生判斷
		if (EaterCard.PlayerInfo.Level < PBSettingsV3.Fixed.GetMaxBornLevel(EaterCard.PlayerInfo.Born))
		{
			CommonMessage.createOkUI(PBSettingsV3.String[1369].Msg);
			return;
		}

		//轉生達到最大值，也不是突破
		if (EaterCard.PlayerInfo.Born >= PBSettingsV3.Fixed.GetEvolutionMaxBornLv(EaterCard.PlayerInfo.Star)
			&& GetCurrentStatus == EvolutionPleyerStatus.Max)
		{
			CommonMessage.createOkUI(PBSettingsV3.String[1370].Msg);
			return;
		}

		//判定等級足夠
		int requireLevel = PBSettingsV3.Fixed.GetEvolutionOpenLv(EaterCard.PlayerInfo.Born + 1);
		// The player-level check blocks only statuses that include evolving; a pure Break passes.
		if (PBDatas.UserData.Level < requireLevel)
		{
			if (GetCurrentStatus == EvolutionPleyerStatus.Evo
			   || GetCurrentStatus == EvolutionPleyerStatus.Evo_Break)
			{
				CommonMessage.createOkUI(PBSettingsV3.String[1371].Msg.ExCombineString(requireLevel, EaterCard.PlayerInfo.Born + 1));
				return;
			}
		}
		//判斷至少有吃一張吧
		if (_selectPlayerIDList.Count > 0)
		{
			// Bit 0 of flag marks a picked hero with Born above 1; ShowConfirmMessage clears set
			// bits one dialog at a time.
			var flag = 0;
			//誤進化：有篩選卡；召開兩種確認dialog
			if (isFilterCard)
				flag |= 1;
			ShowConfirmMessage(flag);
		}
		else
		{
			CommonMessage.createOkUI(PBSettingsV3.String[1375].Msg);
		}

	}

	/// <summary>
	/// Recursive: flag 1 shows a yes/no dialog, yes calls back with the bit cleared, and flag 0
	/// starts Evolution. No shows nothing more.
	/// </summary>
	void ShowConfirmMessage(int flag)
	{
		if (flag == 0)
		{
			CoroutineV2.StartCoroutine(Evolution());
		}
		else
		{
			if ((flag & 1) > 0)
			{
				flag = flag ^ 1;
				CommonMessage.createYesNoUI(PBSettingsV3.String[1373].Msg,
					x =>
					{
						ShowConfirmMessage(flag);
					}, null, PBSettingsV3.String[1372].Msg);
				return;
			}
		}
	}

	/// <summary>
	/// True when any picked material is a HERO with Born above 1.
	/// </summary>
	bool isFilterCard
	{
		get
		{
			for (var i = 0; i < _selectPlayerIDList.Count; ++i)
			{
				var pid = new PlayerDB(_selectPlayerIDList[i], PlayerData.AllPlayers[_selectPlayerIDList[i]]);
				if (pid.Born > 1 && pid.Kind == PlayerKind.HERO)
					return true;
			}
			return false;
		}
	}

	public IEnumerator Evolution()
	{
		DebugEx.Log("SendRID120 : 進化");
		// Guards against a missing eater or an empty material list before sending.
		if (EaterCard.PID.ExIsNullOrEmpty() || _selectPlayerIDList.Count <= 0)
		{
			DebugEx.LogError("PlayerId is Null");
			yield break;
		}

		RID120Request req = new RID120Request(EaterCard.PID, _selectPlayerIDList, _evoRate);
		yield return NetManager.Send(req);
		// Read after the send but before ResetCardData, so it still holds the Born from before
		// evolution.
		int beforeBorn = EaterCard.PlayerInfo.Born;


		if (req.IsResultCorrect())
		{
			if (req.Status == 0)
			{
				bool isEvolution = true;

				int BreakUpgrade = req.Result["r"].IntValue;
				//更新吃角
				PlayerData.ResetCardData(EaterCard.PlayerInfo.PlayerId, req.Result["h"]);

				var player = EaterCard.PlayerInfo;
				// The animation runs before the materials are removed, while their cards still
				// exist.
				yield return CoroutineV2.StartCoroutine(FlyEffect());
				//------------
				for (int i = 0; i < _selectPlayerIDList.Count; ++i)
				{
					String playerId = _selectPlayerIDList[i].ToString();
					PlayerData.RemovePlayer(playerId);
				}
				_selectPlayerIDList.Clear();
				for (int i = 0; i < 3; i++)
				{
					MaterialCards[i].GetComponent<BoxSmallCard>().ResetCard();
				}
				//更新素材
				ResourceManager.AddResourceItemsFromServer(req.Result["c"]);
				SwitchEvolutionStatus(EvolutionStatus.Sucess);
				//==========================判定是否為突破状态
				if (isEvolution)
				{
					//===========判定是否突破輸出
					int maxBorn = PBSettingsV3.Fixed.GetEvolutionMaxBornLv(player.Star);
					int afterBorn = EaterCard.PlayerInfo.Born;
					//一般혹은突破
					EvolutionResultStatus resultStatus = EvolutionResultStatus.Null;
					// With a nonzero "r" the result is Break when Born did not change and
					// Evo_Break when it did; with zero it is Evo.
					if (BreakUpgrade > 0)
					{
						if (afterBorn - beforeBorn == 0)
							resultStatus = EvolutionResultStatus.Break;
						else
							resultStatus = EvolutionResultStatus.Evo_Break;
					}
					else
					{
						resultStatus = EvolutionResultStatus.Evo;
					}

					EvolutionResultPanel.Create(resultStatus, player, BreakUpgrade);
				}
				//更新總計
				ClearSelectArea();
			}
			else
			{
				// Status codes not listed below keep this default message index; a failed
				// IsResultCorrect shows nothing here.
				int error = 16004;
				switch (req.Status)
				{
					case 11: error = 1376; break;
					case 12: error = 1377; break;
					case 13: error = 1378; break;
					case 14: error = 1379; break;
					case 15: error = 1380; break;
					case 17: error = 1382; break;
					case 19: error = 1381; break;
					case 20: error = 1383; break;
					case 21: error = 1352; break;
					case 22: error = 1350; break;
					case 23: error = 1351; break;
					case 24: error = 1349; break;
					case 25:error = 4405; break;
					//出現並非預期的狀態導致錯誤
				}
				CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
			}
		}
	}

	/// <summary>
	/// Unmarks picked cards in the list, clears both selection lists, then refreshes the panels.
	/// </summary>
	public void ClearSelectArea()
	{
		foreach (string pid in _selectPlayerIDList)
		{
			updateSelectLable(pid, false);
		}
		_sameCidList.Clear();
		_selectPlayerIDList.Clear();
		UpdateEnhanceInfo();
	}
	#endregion
	#region 基本進化＋突破
	/// <summary>
	/// Example where the settings give a maximum Born of 3 for Star 5: Born 3 with Break 5 is Max,
	/// Born 3 with Break 2 is Break, Born 1 with Break 5 is Evo, and Born 1 with Break 2 is
	/// Evo_Break.
	/// </summary>
	EvolutionPleyerStatus GetCurrentStatus
	{
		get
		{
			// && binds tighter than ||, so this is Null when the phase is neither Evo nor Sucess,
			// or when there is no eater.
			if (_currectStatus != EvolutionStatus.Evo && _currectStatus != EvolutionStatus.Sucess
			   || EaterCard.PlayerInfo == null)
				return EvolutionPleyerStatus.Null;
			//到達巔峰過轉生後狀態
			if (EaterCard.PlayerInfo.Born >= PBSettingsV3.Fixed.GetEvolutionMaxBornLv(EaterCard.PlayerInfo.Star))
			{
				//是否能夠突破
				if (EaterCard.PlayerInfo.Break >= EaterCard.PlayerInfo.Star)
				{
					return EvolutionPleyerStatus.Max;
				}
				else
				{
					return EvolutionPleyerStatus.Break;
				}
			}
			else
			{
				// 能否突破
				if (EaterCard.PlayerInfo.Break >= EaterCard.PlayerInfo.Star)
				{
					return EvolutionPleyerStatus.Evo;
				}
				else
				{
					return EvolutionPleyerStatus.Evo_Break;
				}
			}
		}
	}

	/// <summary>
	/// Sets visibility of the limit marker, energy bar, energy text and remaining-break text, and
	/// the button label, per status. In Break the remaining breaks are Star minus Break, for
	/// example Star 5 and Break 2 give 3.
	/// </summary>
	void UpdateEvoBreakItem()
	{
		//一開始設值為否
		BreakOnlyTxt.gameObject.SetActive(false);
		switch (GetCurrentStatus)
		{
			case EvolutionPleyerStatus.Evo_Break:
			case EvolutionPleyerStatus.Evo:
				EaterLimit.SetActive(false);
				var evoBase = EaterCard.PlayerInfo.EvolutionBase;
				EvoValueTxt.gameObject.SetActive(true);
				//平常能轉生時，進化的三球豆版本
				EnergyItem.Invisble(true);
				EnergyItem.ShowLight(GerNeedEvolutionValue(EaterCard.PlayerInfo), GetFoodsEvolutionRate);
				EvolutionBtn.GetComponentInChildren<Text>().text = PBSettingsV3.String[1346].Msg;
				break;
			case EvolutionPleyerStatus.Break:
				int breakCount = EaterCard.PlayerInfo.Star - EaterCard.PlayerInfo.Break;
				BreakOnlyTxt.text = PBSettingsV3.String[1348].Msg.ExCombineString(breakCount);
				EaterLimit.SetActive(true);
				BreakOnlyTxt.gameObject.SetActive(true);
				EnergyItem.Invisble(false);
				EvoValueTxt.gameObject.SetActive(false);
				EvolutionBtn.GetComponentInChildren<Text>().text = PBSettingsV3.String[1347].Msg;
				break;
			case EvolutionPleyerStatus.Max:
				EaterLimit.SetActive(true);
				EnergyItem.Invisble(false);
				EvoValueTxt.gameObject.SetActive(false);
				EvolutionBtn.GetComponentInChildren<Text>().text = PBSettingsV3.String[1347].Msg;
				break;
			default:
				//初始化值
				EaterLimit.SetActive(false);
				EvoValueTxt.gameObject.SetActive(true);
				EnergyItem.Invisble(false);
				EvolutionBtn.GetComponentInChildren<Text>().text = PBSettingsV3.String[1346].Msg;
				break;
		}
	}

	/// <summary>
	/// Consumable ID as Attribute*1000 + Star*10 + Born, with Born capped at the maximum minus one.
	/// For example Attribute 2, Star 5 and Born 1 give 2051; at a maximum Born of 3 it stays 2052.
	/// It is 0 with no eater.
	/// </summary>
	int MaterialId
	{
		get
		{
			if (EaterCard.PlayerInfo == null)
				return 0;
			var player = EaterCard.PlayerInfo;
			var maxBorn = PBSettingsV3.Fixed.GetEvolutionMaxBornLv(player.Star);
			if (player.Born >= maxBorn)
			{
				return (int)EaterCard.PlayerInfo.Attribute * 1000 + EaterCard.PlayerInfo.Star * 10 + maxBorn - 1;
			}
			//修復需求，2000一等素材因為不足１００狀況不能用
			return (int)EaterCard.PlayerInfo.Attribute * 1000 + EaterCard.PlayerInfo.Star * 10 + EaterCard.PlayerInfo.Born;
		}
	}

	/// <summary>
	/// For break-capable statuses with counted picks, this lists the stat gains from breaking: the
	/// gain count is capped at Star minus Break, so Break 3, Star 5 and three picks give 2. Null
	/// status leaves the text unchanged.
	/// </summary>
	void UpdateStatusTxt()
	{
		if (EaterCard.PlayerInfo == null)
		{
			StatusTxt.text = PBSettingsV3.String[1392].Msg;
		}
		else
		{
			switch (GetCurrentStatus)
			{
				//突破的狀態
				case EvolutionPleyerStatus.Evo_Break:
				case EvolutionPleyerStatus.Break:
					if (_selectPlayerIDList.Count == 0)
					{
						StatusTxt.text = PBSettingsV3.String[1392].Msg;
					}
					else if (GetSameCidWithBreakGodbeastAmount > 0)
					{
						int val = 0;
						var eater = EaterCard.PlayerInfo;
						if (GetSameCidWithBreakGodbeastAmount + eater.Break > eater.Star)
						{
							val = eater.Star - eater.Break;
						}
						else
						{
							val = GetSameCidWithBreakGodbeastAmount;
						}
						var list = PBSettingsV3.Fixed.GetWholeBreakUpDataBybreak(eater.CardId, eater.Break, false);
						var list2 = PBSettingsV3.Fixed.GetWholeBreakUpDataBybreak(eater.CardId, eater.Break + val, false);
						var str = string.Empty;
						for (var i = 0; i < list.Count; ++i)
						{
							// Pairs entries by index between the current and the post-break lists
							// and shows only positive differences as percentages; the fifth entry
							// also gets the eater's attribute name.
							var data = list2[i] - list[i];
							if (data > 0)
							{
								var msg = PBSettingsV3.String[7240 + i + 1].Msg;
								//屬性的部分拆開
								if (i + 1 == 5)
								{
									str += msg.ExCombineString(data * 100f, PBSettingsV3.String[7102 + (int)EaterCard.PlayerInfo.Attribute].Msg);
								}
								else
								{
									str += msg.ExCombineString(data * 100f);
								}
							}
						}

						StatusTxt.text = PBSettingsV3.String[1393].Msg.ExCombineString(val, str);
					}
					else
					{
						StatusTxt.text = PBSettingsV3.String[1392].Msg;
					}
					break;
				case EvolutionPleyerStatus.Evo:
					StatusTxt.text = PBSettingsV3.String[1395].Msg;
					break;
				case EvolutionPleyerStatus.Max:
					StatusTxt.text = string.Empty;
					break;

			}
		}
	}

	/// <summary>
	/// Counts picked materials with the eater's CardId or of GODBEAST kind; these are the picks
	/// that add breaks.
	/// </summary>
	int GetSameCidWithBreakGodbeastAmount
	{
		get
		{
			if (EaterCard.PlayerInfo == null)
				return 0;
			int amount = 0;
			int mycid = EaterCard.PlayerInfo.CardId;
			foreach (string selectedId in _selectPlayerIDList)
			{
				var pid = new PlayerDB(selectedId, PlayerData.AllPlayers[selectedId]);
				if (pid.CardId == mycid || pid.Kind == PlayerKind.GODBEAST)
				{
					amount++;
				}
			}
			return amount;
		}
	}
	#endregion

	bool OnBreakType { get; set; }

	/// <summary>
	/// Only logs the toggle state and rebuilds the list; the toggle value is not otherwise read.
	/// </summary>
	public void OnBreak(Toggle toggle)
	{
		DebugEx.Log("是否選取突破:", toggle.isOn);
		UpdateSelectList();
	}

	#region 放大鏡
	public void OnMagnifier()
	{
		// Opens the detail view only when an eater is chosen.
		if (EaterCard.PlayerInfo != null)
		{
			PlayerAwakeInfo.Create(EaterCard.PlayerInfo);
		}
	}
	#endregion
}
