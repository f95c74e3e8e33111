/*
 * Drives a six-area board screen in which heroes are placed on areas and later moved forward,
 * using the list of placed players held by the office controller's turntable data as the one
 * source of truth. Show resets the step to NORMAL and rebuilds one item per stored player. The
 * send path (SendingPlayer) places a new hero until four are on the board. With four placed,
 * clicking a hero enters ING, previews its route and payout, and the bottom button confirms.
 * processMoving then sets MOVE, SenddingMoveRequest sends the request, and StartMoving animates
 * the result and returns the screen to NORMAL through CancleGoBtn.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Audio;
using Common.Data;
using Common.Settings;
using DG.Tweening;
using Engine.Message;
using Engine.Net;
using Engine.Resource;
using Engine.Utility;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using UnityEngine.UI;

public class TurntablePanelNew : MonoBehaviour
{
	[Comment("按鈕 - 目前派遣部隊 ", CommentType.Info, 0)]
	public Text _chosenTeamTxt;

	[Comment("按鈕 - 派遣標題 ", CommentType.Info, 0)]
	public Text _btnSendTitle;

	[Comment("按鈕 - 進行開發標題 ", CommentType.Info, 0)]
	public Text _btnGoTitle;

	[Comment("官廳控制器", CommentType.Info, 0)]
	public OfficeController _officeController;

	[Comment("按鈕 - 派遣文字 ", CommentType.Info, 0)]
	public Text _btnTurntableTopTxt;

	[Comment("按鈕 - 派遣 ", CommentType.Info, 0)]
	public Button _btnTurntableTop;

	[Comment("按鈕 - 出發 ", CommentType.Info, 0)]
	public Button _btnTurntableBottom;

	[Comment("地板顯示", CommentType.Info, 0)]
	public Image[] _BGFloors;

	[Comment("各區預資源顯示Mask", CommentType.Info, 0)]
	public GameObject[] _BGIcons;

	[Comment("取代腳印的預覽線", CommentType.Info, 0)]
	public GameObject[] _Route;

	/// <summary>
	/// Indexed by area position minus one, so positions 1 to 6 map to elements 0 to 5.
	/// </summary>
	[Comment("六個行政區域的角色組合", CommentType.Info, 0)]
	public TurntableAreaSet[] _playerGroup;

	/// <summary>
	/// One item for each hero currently shown on the board; rebuilt by Show and kept in step with
	/// moves and removals.
	/// </summary>
	[Comment("目求擁有的內政官", CommentType.Info, 0)]
	private List<TurntablePlayerItemNew> _playerItemListNew;

	[Comment("路標動畫", CommentType.Info, 0)]
	public GameObject StopAnima;

	/// <summary>
	/// Handle of the running PlayRoute coroutine, kept so a new preview or a cancel can stop it;
	/// PlayRoute clears it when it finishes.
	/// </summary>
	private IEnumerator IEroute;

	/// <summary>
	/// True while StartMoving animates; CancleGoBtn does nothing while it is set, so hiding the
	/// panel mid-move does not reset the board.
	/// </summary>
	private bool MovingFlag
	{
		get;
		set;
	}

	/// <summary>
	/// The item list and areas are cleared before Initial so repeated Show calls don't duplicate
	/// heroes; UpdateBtn runs last because it reads the rebuilt player count.
	/// </summary>
	public void Show()
	{
		_officeController.OfficeData.SetCurrPage(TurntablePageType.TURNTABLE);
		_officeController.OfficeData.TurntableData.SetStep(OfficeTurntableData.TurntableStep.NORMAL);
		_playerItemListNew = new List<TurntablePlayerItemNew>();
		_playerGroup.ForEach(delegate(TurntableAreaSet c)
		{
			c.Clear();
		});
		Initial();
		base.gameObject.SetActive(true);
		UpdateBtn();
	}

	public void Initial()
	{
		UpdateChosenTeamTxt();
		// With no players this returns before the button titles are set.
		if (TurntablePlayerList.Count == 0)
		{
			return;
		}
		foreach (TurntablePlayerStruct turntablePlayer in TurntablePlayerList)
		{
			int num = (int)turntablePlayer.Position;
			TurntableAreaSet turntableAreaSet = _playerGroup[num - 1];
			// AddHero may return null, in which case the hero is placed but not tracked in the
			// item list.
			TurntablePlayerItemNew turntablePlayerItemNew = turntableAreaSet.AddHero(turntablePlayer.Worker, turntablePlayer.StarLeft);
			if (turntablePlayerItemNew != null)
			{
				_playerItemListNew.Add(turntablePlayerItemNew);
			}
		}
		_btnSendTitle.text = PBSettingsV3.OfficePoint.StringOfficePoint[234].Msg;
		_btnGoTitle.text = PBSettingsV3.OfficePoint.StringOfficePoint[233].Msg;
	}

	/// <summary>
	/// Sets the buttons from the current step: MOVE hides the send button and disables both, ING
	/// enables only the bottom button, and any other step shows the send button only while fewer
	/// than four players are placed.
	/// </summary>
	private void UpdateBtn()
	{
		if (_officeController.OfficeData.TurntableData.CurrentStep == OfficeTurntableData.TurntableStep.MOVE)
		{
			_btnTurntableTop.gameObject.SetActive(false);
			_btnTurntableTop.interactable = false;
			_btnTurntableBottom.interactable = false;
		}
		else if (_officeController.OfficeData.TurntableData.CurrentStep == OfficeTurntableData.TurntableStep.ING)
		{
			_btnTurntableTop.gameObject.SetActive(false);
			_btnTurntableTop.interactable = false;
			_btnTurntableBottom.interactable = true;
		}
		else
		{
			_btnTurntableTop.gameObject.SetActive(TurntablePlayerList.Count < 4);
			_btnTurntableTop.interactable = (TurntablePlayerList.Count < 4);
			_playerGroup.ForEach(delegate(TurntableAreaSet c)
			{
				c.HideTotalObj();
			});
			_btnTurntableBottom.interactable = false;
			if (TurntablePlayerList.Count < 4)
			{
				// Shows the count out of four, e.g. two placed players gives "2/4".
				_btnTurntableTopTxt.text = PBSettingsV3.OfficePoint.StringOfficePoint[235].Msg.ExCombineString(TurntablePlayerList.Count + "/4");
			}
			else
			{
				_btnTurntableTopTxt.text = PBSettingsV3.OfficePoint.StringOfficePoint[250].Msg;
			}
		}
	}

	private void ProcessSendingHeroToServer()
	{
		UpdateChosenTeamTxt();
		// With no Internal left the store opens instead of sending.
		if (PBDatas.UserData.Internal <= 0)
		{
			SimpleMarket.Create(StoreType.ADD_INTERNAL, ResourceItemType.NONE);
		}
		else
		{
			CoroutineV2.StartCoroutine(SendingPlayer());
		}
	}

	public void ClickTurntableTopBtn()
	{
		ProcessSendingHeroToServer();
	}

	/// <summary>
	/// Unless the login data says to skip it, a confirmation dialog opens; the team number chosen
	/// before it opened is captured so its second callback can restore it.
	/// </summary>
	public void ShowSendingPanel()
	{
		if (!PBDatas.LoginData.IsSkipOfficeSendingConfirm)
		{
			int before = _officeController.OfficeData.TurntableData.ChoseSendingTeamNum;
			OfficeSendingCheckMsg.Create(MainControl.NowCanvas, UpdateChosenTeamTxt, delegate
			{
				CancleChosenTeam(before);
			});
		}
		else
		{
			ProcessSendingHeroToServer();
		}
	}

	private void CancleChosenTeam(int nBefore)
	{
		_officeController.OfficeData.TurntableData.ChoseSendingTeamNum = nBefore;
	}

	private void UpdateChosenTeamTxt()
	{
		// The stored team number is zero-based, so 0 is shown as "1".
		_chosenTeamTxt.text = (_officeController.OfficeData.TurntableData.ChoseSendingTeamNum + 1).ToString();
	}

	/// <summary>
	/// Acts only in the ING step with at least one player. If any office point is full, a
	/// once-a-day confirmation is asked unless it was already skipped today, and processMoving is
	/// passed as its callback.
	/// </summary>
	public void ClickTurntableBottomBtn()
	{
		if (PBDatas.UserData.Internal <= 0)
		{
			SimpleMarket.Create(StoreType.ADD_INTERNAL, ResourceItemType.NONE);
		}
		else if (TurntablePlayerList.Count != 0 && _officeController.OfficeData.TurntableData.CurrentStep == OfficeTurntableData.TurntableStep.ING)
		{
			if (PBDatas.UserData.IsAnyOfficePointFull)
			{
				if (PBDatas.LoginData.IsSkipByStrForEachDay(PBDatas.LoginData.GetConfirmKeyByMethod(CheckConfirmMethod.OfficePointForOffice)))
				{
					processMoving();
				}
				else
				{
					MessageManager.AddMessage(MainControl.NowCanvas, new MessageCheckConfirmData(CheckConfirmType.OneDay, CheckConfirmMethod.OfficePointForOffice, PBSettingsV3.OfficePoint.StringOfficePoint[247].Msg, processMoving, null));
				}
			}
			else
			{
				processMoving();
			}
		}
	}

	/// <summary>
	/// Takes the object array parameter so it can serve as a message callback. The hero to move is
	/// the first item whose focus icon is active, which UpdateMask set. The step becomes MOVE
	/// before the request so UpdateBtn later disables the buttons.
	/// </summary>
	private void processMoving(object[] obj = null)
	{
		if (PBDatas.UserData.Internal <= 0)
		{
			SimpleMarket.Create(StoreType.ADD_INTERNAL, ResourceItemType.NONE);
			return;
		}
		List<TurntablePlayerItemNew> list = (from a in _playerItemListNew
											 where a._focusIcon.activeSelf
											 select a).ToList();
		if (list.Count == 0)
		{
			return;
		}
		TurntablePlayerItemNew turntablePlayerItemNew = list[0];
		if (turntablePlayerItemNew == null)
		{
			return;
		}
		_officeController.OfficeData.TurntableData.SetStep(OfficeTurntableData.TurntableStep.MOVE);
		Json debugData = GetDebugData(turntablePlayerItemNew.PID);
		CoroutineV2.StartCoroutine(SenddingMoveRequest(turntablePlayerItemNew.PID, debugData));
	}

	/// <summary>
	/// Builds a three-element Json array whose third element holds move, obtain, pay and info
	/// entries, and passes it with the move request. The pid must be in the player list, or
	/// indexing the empty result throws.
	/// </summary>
	private Json GetDebugData(string pid)
	{
		TurntablePlayerStruct turntablePlayerStruct = (from a in _officeController.OfficeData.TurntableData.TurntablePlayerList
													   where a.PID == pid
													   select a).ToList()[0];
		Json json = new Json();
		json.IsArray = true;
		json[0] = 212;
		json[1] = 0;
		int movePosByPos = GetMovePosByPos(turntablePlayerStruct.Position);
		// The move entry is the target area and the stars left after this move; e.g. a hero at
		// area 5 with two players there and 3 stars gives [1,2].
		int num = turntablePlayerStruct.StarLeft - 1;
		string str = "[" + movePosByPos + "," + num + "]";
		string str2 = "[[18,[1,1]]]";
		if (movePosByPos < 6)
		{
			OfficeUIData officeUIData = (OfficeUIData)PBDatas.UIDatas.UI(SID.OfficeController);
			OfficePointItemType type = (OfficePointItemType)movePosByPos;
			int urlType = officeUIData.PointLV[type];
			int num2 = PBDatas.UserData.OutPutByTypeLv(type, urlType);
			str2 = "[[17,[" + movePosByPos + "," + num2 + "]]]";
		}
		str2 = "[[1,10]]";
		json[2] = new Dictionary<string, object>
		{
			{
				"move",
				Json.Parse(str)
			},
			{
				"obtain",
				Json.Parse(str2)
			},
			{
				"pay",
				Json.Parse("[[19,-1]]")
			},
			{
				"info",
				Json.Parse("[]")
			}
		};
		return json;
	}

	/// <summary>
	/// Lights route segments one per 0.4 seconds, starting at the area after fromPos and wrapping
	/// past 6, and stops once the segment for toPos is lit. The step limit is the number of players
	/// at fromPos plus one.
	/// </summary>
	private IEnumerator PlayRoute(OfficePointItemType fromPos, OfficePointItemType toPos)
	{
		_Route.ForEach(delegate(GameObject c)
		{
			c.SetActive(false);
		});
		int step = (from a in TurntablePlayerList
					where a.Position == fromPos
					select a).ToList().Count + 1;
		int i = 1;
		while (i <= step)
		{
			if (step == 1)
			{
				break;
			}
			int total = (int)fromPos + i;
			// Wraps past the last area, e.g. fromPos 5 with i 2 gives 7, which becomes 1.
			int nextPos = (total > 6) ? (total - 6) : total;
			_Route[nextPos - 1].SetActive(true);
			PBAudio.Play(AudioID.Office);
			yield return new WaitForSeconds(0.4f);
			if (nextPos == (int)toPos)
			{
				break;
			}
			i++;
		}
		IEroute = null;
	}

	/// <summary>
	/// Previews a move for the clicked player. It focuses only that item, disables the others,
	/// restarts the route animation, and shows the expected payout on the target area.
	/// </summary>
	private void UpdateMask(TurntablePlayerStruct player)
	{
		_playerItemListNew.ForEach(delegate(TurntablePlayerItemNew x)
		{
			x.SetFocus(false);
		});
		TurntablePlayerItemNew item = (from a in _playerItemListNew
									   where a.PID == player.PID
									   select a).ToList()[0];
		_playerGroup.ForEach(delegate(TurntableAreaSet c)
		{
			c.HideTotalObj();
		});
		UpdateHeroExtraMsg(item);
		int movePosByPos = GetMovePosByPos(player.Position);
		item.SetFocus(true);
		item.SetPlayerEnable(true);
		List<TurntablePlayerItemNew> list = (from a in _playerItemListNew
											 where a.PID != player.PID
											 select a).ToList();
		list.ForEach(delegate(TurntablePlayerItemNew c)
		{
			c.SetPlayerEnable(false);
		});
		// A previous preview's route is stopped and its segments hidden before a new one starts,
		// so two routes never animate together.
		if (IEroute != null)
		{
			StopCoroutine(IEroute);
			IEroute = null;
			_Route.ForEach(delegate(GameObject c)
			{
				c.SetActive(false);
			});
		}
		IEroute = PlayRoute(player.Position, (OfficePointItemType)movePosByPos);
		StartCoroutine(IEroute);
		// For targets 1 to 5, the total shown is the mover's resource for that area plus that of
		// every player already standing there, each item also showing its own share. Target 6
		// shows "??" and zero instead.
		if (movePosByPos < 6)
		{
			OfficePointItemType type = (OfficePointItemType)movePosByPos;
			int num = player.GetResourceByType(type);
			item.SetObtanTxt(num);
			List<TurntablePlayerStruct> list2 = (from a in TurntablePlayerList
												 where a.Position == type
												 select a).ToList();
			foreach (TurntablePlayerStruct item2 in list2)
			{
				int num2 = item2.GetResourceByType(type);
				num += num2;
				TurntablePlayerItemNew turntablePlayerItemNew = (from a in _playerItemListNew
																 where a.PID == item2.PID
																 select a).ToList()[0];
				turntablePlayerItemNew.SetObtanTxt(num2);
			}
			_playerGroup[movePosByPos - 1].ShowTotal(num);
		}
		else
		{
			_playerGroup[5].ShowTotalString("??");
			item.SetObtanTxt(0);
		}
	}

	/// <summary>
	/// The bonus percentage is a fixed setting looked up by star plus (Born - 1) * Star; e.g. a
	/// setting of 10, Star 3 and Born 2 give "+13%".
	/// </summary>
	private void UpdateHeroExtraMsg(TurntablePlayerItemNew playerItem)
	{
		int pIndex = PBSettingsV3.OfficeMall.FixedType[(int)playerItem.player.Sep].ExtraType;
		string text = PBSettingsV3.OfficePoint.StringOfficePoint[pIndex + 226].Msg;
		int num = (int)PBSettingsV3.Fixed[2510 + playerItem.player.Star].Value;
		num += (playerItem.player.Born - 1) * playerItem.player.Star;
		playerItem._focusTxt.text = string.Concat(text, "+", num, "%");
	}

	/// <summary>
	/// Runs the move animation: the hero fades from its old area and is re-added to the target area
	/// with its new star count. Players there fly their resources to the area icon unless the
	/// target is BLACK_MARKET. Server obtain and pay items are then applied, and a hero with zero
	/// stars left is removed from both the data and the board.
	/// </summary>
	private IEnumerator StartMoving(string pid, int nLeftStar, OfficePointItemType fromPos, OfficePointItemType toPos, Json obtain, Json pay)
	{
		MovingFlag = true;
		UpdateBtn();
		TurntablePlayerStruct player = (from a in TurntablePlayerList
										where a.PID == pid
										select a).ToList()[0];
		TurntablePlayerItemNew authors = (from a in _playerItemListNew
										  where a.PID == pid
										  select a).ToList()[0];
		authors.GetComponentInChildren<Animator>().Play("OfficePlayerDisappear");
		authors.PlayStarApear();
		yield return new WaitForSeconds(0.6f);
		TurntableAreaSet nextArea = _playerGroup[(int)toPos - 1];
		authors.Initial();
		_playerItemListNew.Remove(authors);
		Common.Players.PlayerDB hero = player.Worker;
		// This index into the target area's item list is taken from the turntable data and reused
		// for the appear and disappear animations below.
		int newAreaAmount = _officeController.OfficeData.TurntableData.GetIndexByPid(hero.PlayerId);
		_playerItemListNew.Add(nextArea.AddHero(player.Worker, nLeftStar));
		nextArea._playerItemList[newAreaAmount].GetComponentInChildren<Animator>().Play("OfficePlayerAppear");
		if (toPos != OfficePointItemType.BLACK_MARKET)
		{
			foreach (TurntablePlayerItemNew flyPlayer in nextArea._playerItemList)
			{
				if (!(flyPlayer == null) && flyPlayer.player != null)
				{
					int getObtain = TurntablePlayerStruct.SetInforGetResourceByType(toPos, flyPlayer.player);
					yield return new WaitForSeconds(0.3f);
					flyPlayer.FlyToIcon(toPos, getObtain);
				}
			}
		}
		ResourceManager.AddResourceItemsFromServer(obtain);
		ResourceManager.AddResourceItemsFromServer(pay);
		TipManager.ShowComplexItemTip(obtain);
		PBAudio.Play(AudioID.ReceiveReward);
		(from a in _playerItemListNew
		 where a.PID == pid
		 select a).ToList()[0].SetLeftStar(nLeftStar);
		// Kept so the item can be removed from the tracked list if no stars remain.
		List<TurntablePlayerItemNew> temp = (from a in _playerItemListNew
											 where a.PID == pid
											 select a).ToList();
		if (temp.Count > 0)
		{
			temp[0].SetLeftStar(nLeftStar);
		}
		yield return new WaitForSeconds(0.5f);
		nextArea.StopContainer.GetComponentInChildren<Animator>().Play("OfficePlayerDisappear");
		if (nLeftStar == 0)
		{
			nextArea._playerItemList[newAreaAmount].GetComponentInChildren<Animator>().Play("OfficePlayerDisappear");
			PBAudio.Play(AudioID.Office);
			yield return new WaitForSeconds(0.4f);
			_officeController.OfficeData.TurntableData.RemovePlayerFromList(player.PID);
			nextArea._playerItemList[newAreaAmount].Initial();
			TurntablePlayerList.Remove(player);
			_playerItemListNew.Remove(temp[0]);
		}
		else
		{
			yield return new WaitForSeconds(0.4f);
		}
		// The flag is cleared before CancleGoBtn, which would otherwise skip the reset back to
		// NORMAL.
		MovingFlag = false;
		CancleGoBtn();
		MainControl.Instance.HideNormalMask();
	}

	/// <summary>
	/// The target area is the current area plus the number of players standing on it, wrapped into
	/// 1 to 6; e.g. area 5 with three players gives 8, so 2.
	/// </summary>
	private int GetMovePosByPos(OfficePointItemType pos)
	{
		int num = (from a in TurntablePlayerList
				   where a.Position == pos
				   select a).ToList().Count;
		int num2 = (int)pos + num;
		if (num2 > 6)
		{
			num2 -= 6;
		}
		return num2;
	}

	/// <summary>
	/// Resets any preview: re-enables and unfocuses every item, stops and hides the route, clears
	/// stop markers, restores floors and icons, returns the step to NORMAL, and refreshes the
	/// buttons.
	/// </summary>
	public void CancleGoBtn()
	{
		if (!MovingFlag)
		{
			_playerItemListNew.ForEach(delegate(TurntablePlayerItemNew x)
			{
				x.SetPlayerEnable(true);
			});
			_playerItemListNew.ForEach(delegate(TurntablePlayerItemNew x)
			{
				x.SetFocus(false);
			});
			if (IEroute != null)
			{
				StopCoroutine(IEroute);
				IEroute = null;
			}
			_Route.ForEach(delegate(GameObject c)
			{
				c.SetActive(false);
			});
			_playerItemListNew.ForEach(delegate(TurntablePlayerItemNew x)
			{
				x.GetComponent<Button>().interactable = true;
			});
			_playerGroup.ForEach(delegate(TurntableAreaSet c)
			{
				c.StopContainer.ExRemoveAllChildren();
			});
			_officeController.OfficeData.TurntableData.SetStep(OfficeTurntableData.TurntableStep.NORMAL);
			_BGIcons.ForEach(delegate(GameObject c)
			{
				c.SetActive(false);
			});
			_BGFloors.ForEach(delegate(Image c)
			{
				c.color = Color.white;
			});
			UpdateBtn();
		}
	}

	/// <summary>
	/// Sends the chosen team number. On status 0 the returned player is added to the data and
	/// placed on its area, and the pay items are applied. Status 11 opens the store and 12 shows a
	/// message.
	/// </summary>
	private IEnumerator SendingPlayer()
	{
		DebugEx.Log("SendRID211 : 取得派遣資料");
		RID211Request req = new RID211Request(_officeController.OfficeData.TurntableData.ChoseSendingTeamNum);
		yield return NetManager.Send(req);
		if (req.IsResultCorrect())
		{
			if (req.Status == 0)
			{
				TurntablePlayerStruct player = new TurntablePlayerStruct();
				player.SetPlayerData(req.Result["player"]);
				_officeController.OfficeData.TurntableData.AddPlayerToList(player);
				int position = (int)player.Position;
				TurntableAreaSet area = _playerGroup[position - 1];
				TurntablePlayerItemNew playerItem = area.AddHero(player.Worker, player.StarLeft);
				PBAudio.Play(AudioID.Office);
				if (playerItem != null)
				{
					_playerItemListNew.Add(playerItem);
				}
				UpdateBtn();
				ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);
			}
			else
			{
				if (req.Status == 11)
				{
					SimpleMarket.Create(StoreType.ADD_INTERNAL, ResourceItemType.NONE);
				}
				if (req.Status == 12)
				{
					CommonMessage.createOkUI(PBSettingsV3.OfficePoint.StringOfficePoint[242].Msg, null, string.Empty, string.Empty);
				}
			}
		}
	}

	public void ClickStopAnima()
	{
		if (_officeController.OfficeData.TurntableData.CurrentStep == OfficeTurntableData.TurntableStep.ING)
		{
			ClickTurntableBottomBtn();
		}
	}

	/// <summary>
	/// The screen mask is shown once the response arrives and hidden at the end in every case.
	/// </summary>
	private IEnumerator SenddingMoveRequest(string pid, Json fackDatas = null)
	{
		DebugEx.Log("SendRID212 : 要求行動");
		RID212Request req = new RID212Request(pid, fackDatas);
		yield return NetManager.Send(req);
		MainControl.Instance.ShowNormalMask();
		if (req.IsResultCorrect())
		{
			if (req.Status == 0)
			{
				TurntablePlayerStruct fromStruct = (from a in TurntablePlayerList
													where a.PID == pid
													select a).ToList()[0];
				Json moveData = req.Result["move"];
				int toPos = moveData[0].IntValue;
				int nLeftStar = moveData[1].IntValue;
				// The player struct keeps its old position and stars while StartMoving runs, and
				// is updated only after the animation.
				yield return StartCoroutine(StartMoving(pid, nLeftStar, fromStruct.Position, (OfficePointItemType)toPos, req.Result["obtain"], req.Result["pay"]));
				fromStruct.SetLeftStar(nLeftStar);
				fromStruct.SetPotion((OfficePointItemType)toPos);
			}
			else
			{
				if (req.Status == 11)
				{
					CommonMessage.createOkUI(PBSettingsV3.OfficePoint.StringOfficePoint[241].Msg, null, string.Empty, string.Empty);
				}
				if (req.Status == 12)
				{
					CommonMessage.createOkUI(PBSettingsV3.OfficePoint.StringOfficePoint[242].Msg, null, string.Empty, string.Empty);
				}
				if (req.Status == 13)
				{
					CommonMessage.createOkUI(PBSettingsV3.OfficePoint.StringOfficePoint[243].Msg, null, string.Empty, string.Empty);
				}
				if (req.Status == 14)
				{
					SimpleMarket.Create(StoreType.ADD_INTERNAL, ResourceItemType.NONE);
				}
				if (req.Status == 14)
				{
					CommonMessage.createOkUI(PBSettingsV3.OfficePoint.StringOfficePoint[244].Msg, null, string.Empty, string.Empty);
				}
			}
		}
		MainControl.Instance.HideNormalMask();
	}

	public void Hide()
	{
		TipManager.HideTip();
		CancleGoBtn();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shortcut to the shared player list; the count checks against four throughout this class read
	/// it.
	/// </summary>
	private List<TurntablePlayerStruct> TurntablePlayerList => _officeController.OfficeData.TurntableData.TurntablePlayerList;

	/// <summary>
	/// Ignored until four players are placed. Otherwise it enters ING for the clicked pid, previews
	/// its move, and marks the target area with a stop marker showing the step count. Every floor
	/// except the mover's own is darkened, and the icon mask is hidden on the target area.
	/// </summary>
	public void OnSendClickTurntablePlayerMessage(object[] param)
	{
		if (TurntablePlayerList.Count >= 4)
		{
			string pid = param[0].ToString();
			_officeController.OfficeData.TurntableData.SetStep(OfficeTurntableData.TurntableStep.ING);
			TurntablePlayerStruct player = (from a in _officeController.OfficeData.TurntableData.TurntablePlayerList
											where a.PID == pid
											select a).ToList()[0];
			UpdateMask(player);
			_playerGroup.ForEach(delegate(TurntableAreaSet c)
			{
				c.StopContainer.ExRemoveAllChildren();
			});
			int currentAmount = _playerGroup[(int)player.Position - 1].CurrentAmount;
			// Uses the area's current item count as the step, wrapped like GetMovePosByPos; e.g.
			// area 4 with 3 items gives 7, so 1.
			int num = currentAmount + (int)player.Position;
			int num2 = (num > 6) ? (num - 6) : num;
			GameObject gameObject = _playerGroup[num2 - 1].StopContainer.ExAddChild(StopAnima, null, true);
			_playerGroup[num2 - 1].StopContainer.transform.ExSetHighestOrder();
			gameObject.GetComponentInChildren<Text>().text = currentAmount.ToString();
			_BGFloors.ForEach(delegate(Image c)
			{
				c.color = new Color(0.2f, 0.2f, 0.2f);
			});
			_BGFloors[(int)player.Position - 1].color = Color.white;
			_BGIcons.ForEach(delegate(GameObject c)
			{
				c.SetActive(true);
			});
			_BGIcons[num2 - 1].SetActive(false);
			int currentAmount2 = _playerGroup[num2 - 1].CurrentAmount;
			// The label shows the step count and the place the mover will take at the target, one
			// more than its current item count.
			_btnTurntableTopTxt.text = PBSettingsV3.OfficePoint.StringOfficePoint[253].Msg.ExCombineString(currentAmount, currentAmount2 + 1);
			UpdateBtn();
		}
	}
}
