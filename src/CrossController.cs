/*
 * Runs the cross ladder screen. It fetches the ladder step, user info, rankings, reports and
 * rewards from the server in coroutines and stores the results in the shared CrossUIData from
 * PBDatas.UIDatas. AwakeStage subscribes PollingBack to polled update ids, so matching ids trigger
 * refetches, and EndStage must undo that and stop this stage's coroutines. ShowStage either
 * refetches the step or shows the cached UI, and ShowUI picks the panel from Step. Opponent search
 * keeps static state (Matching, AfterMatch, DelayCallMatch, _SearchObj) and re-sends after a delay
 * while the server reports waiting.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Engine.Utility;
using Engine.Net;
using Engine.Message;
using Engine.Resource;
using Common.Resource;
using Common.Data;
using System;
using Common.Audio;
using static Common.Data.UserData;
using Common.Settings;
using DebugModels;

public class CrossController : Assets.Common.Scripts.Stage.BaseUIStage
{
	private GameObject CrossMainUI;
	private GameObject CrossPrepareInfoUI;
	/// <summary>
	/// Static handle to the opponent-search message box. It is created only once while status 13
	/// keeps repeating, and cancelSearch clears it and sets it back to null.
	/// </summary>
	private static MessageNormal _SearchObj;

	#region 初始化
	public override SID NowSID { get { return SID.CrossController; } }

	/// <summary>
	/// Rids of requests now in flight. GetCrossUserInfo, GetCrossRankInfo and GetCrossReportInfo
	/// skip sending when their rid is present, add it before sending and remove it after the
	/// response.
	/// </summary>
	public static List<int> RequestQueue = new List<int>();

	/// <summary>
	/// True while a search started by GetCrossBattleTarget is unresolved; PollingBack acts on id
	/// 115 only while this is set.
	/// </summary>
	private static bool Matching = false;

	public static Assets.Common.Scripts.Datas.UIData.CrossUIData ThisUIData
	{
		get { return (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController); }
	}

	/// <summary>
	/// Casts this stage's own UIData, while the static methods look the data up through
	/// PBDatas.UIDatas.
	/// </summary>
	private Assets.Common.Scripts.Datas.UIData.CrossUIData uiData { get { return (Assets.Common.Scripts.Datas.UIData.CrossUIData)UIData; } }

	public override void AwakeStage()
	{
		// Paired with the removal in EndStage; without it the static event would keep calling
		// PollingBack on an ended stage.
		Assets.Common.Scripts.RPC.RPCManagerEx.OnUpdateRidReceived += PollingBack;

		PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.BATTLE_COUNT_OVER, battleCountOver);

		PBAudio.Play(AudioID.BG_Fight);
	}

	private void battleCountOver(params object[] obj)
	{
		// Raised by GetCrossStep when the step moves from FIGHTING to NORMAL; shows the message
		// and reopens the cross theme.
		CommonMessage.createOkUI(PBSettingsV3.String[1772].Msg, null, string.Empty, string.Empty);
		CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CrossController, null));
	}

	#endregion

	#region 等待切換
	/// <summary>
	/// Each element of the polled array is an id. Ids 112 and 116 queue refetch coroutines. Id 115
	/// restarts the match request with the stored AfterMatch, but only during a search, and first
	/// stops any delayed retry so two requests do not overlap.
	/// </summary>
	void PollingBack(Json obj)
	{
		List<IEnumerator> waitTough = new List<IEnumerator>();

		Json prmDatas = obj;
		// Forces array iteration so each pair's Value holds one id.
		prmDatas.IsArray = true;
		foreach (var dataReferencePair in prmDatas)
		{
			int idx = (int)dataReferencePair.Value;
			switch (idx)
			{
				case 112:
					waitTough.Add(UpdaetUserInfoAndUI());
					break;
				case 115:
					if (Matching)
					{
						StopDelayCall();
						CoroutineV2.Single(GetCrossBattleTarget(true, AfterMatch)).Start(this);
					}
					break;
				case 116:
					waitTough.Add(UpdaetReportAndUI());
					break;
			}
		}
		{
			// The queued refetches run in parallel, e.g. ids [112, 116] start both together;
			// nothing starts when neither id arrived.
			IEnumerator[] array = new IEnumerator[waitTough.Count];
			{
				for (int i = 0; i < waitTough.Count; i++)
				{
					array[i] = waitTough[i];
				}
				if (array.Length > 0)
				{
					CoroutineV2.Parallel(array).Start(this);
				}
			}
		}
	}

	/// <summary>
	/// Dispatches CROSS_USER only after the fetch finishes, so listeners read the stored data.
	/// </summary>
	IEnumerator UpdaetUserInfoAndUI()
	{
		yield return GetCrossUserInfo();
		uiData.CrossLPEvent.DispatchCallback(LongPollingType.CROSS_USER);
	}

	IEnumerator UpdaetReportAndUI()
	{
		// Fetches only the reports named in ReportIdList, then notifies listeners.
		yield return GetCrossReportInfo(uiData.ReportIdList);
		uiData.CrossLPEvent.DispatchCallback(LongPollingType.CROSS_REPORT);
	}
	#endregion

	#region 切換頁面
	IEnumerator UpdateCrossStatus()
	{
		// Waits for the step request to complete so ShowUI reads the new Step.
		yield return CoroutineV2.Single(GetCrossStep()).Start(this);

		ShowUI();
	}

	void ShowUI()
	{
		// Destroys both panels first so only one exists. NORMAL and REWARDS share the main panel,
		// FIGHTING gets the prepare panel, and any other step leaves none.
		HideAllUI();
		switch (uiData.Step)
		{
			case CrossStep.NORMAL:
			case  CrossStep.REWARDS:
				CrossMainUI = CrossMain.addObject(this.gameObject);
				break;
			case CrossStep.FIGHTING:
				CrossPrepareInfoUI = CrossPrepareInfo.addObject(this.gameObject);
				break;
		}
	}

	void HideAllUI()
	{
		Destroy(CrossMainUI);
		Destroy(CrossPrepareInfoUI);
	}

	/// <summary>
	/// 開始這個 UI 才會 ShowStage
	/// </summary>
	public override IEnumerator ShowStage(SID fromSid, params object[] param)
	{
		// Refetches when the close time is not positive or a battle flagged an update, since
		// GotoPreBattle hands AfterBattleUpdate to the battle data; otherwise the cached data is
		// shown at once.
		if (uiData.CloseCrossTime <= 0 || uiData.AfterBattleUpdate.Tag)
		{
			if (uiData.AfterBattleUpdate.Tag)
			{
				// Zeroing UserUpdateTime and setting ReportUpdate mark user info and reports as
				// stale; the tag is reset so this happens once per battle.
				uiData.UserUpdateTime = 0;
				uiData.ReportUpdate = true;
				uiData.AfterBattleUpdate.Tag = false;
			}

			CoroutineV2.Single(UpdateCrossStatus()).Start(this);
		}
		else
		{
			ShowUI();
		}
		// Returns at once, while the refresh runs as a separate coroutine owned by this stage.
		yield break;
	}

	#endregion

	public override void EndStage()
	{
		// Stops the pending retry and this stage's coroutines before unsubscribing, so no callback
		// lands after the stage ends.
		StopDelayCall();
		CoroutineV2.StopCoroutinesBy(this);
		Assets.Common.Scripts.RPC.RPCManagerEx.OnUpdateRidReceived -= PollingBack;

		PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.BATTLE_COUNT_OVER, battleCountOver);
	}

	#region 對戰前準備
	public static void GotoPreBattle()
	{
		var uiData = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);
		// Uses CrossTarget, so GetCrossBattleTarget must have filled it first.
		BattleSelectData bsData = BattleSelectData.PVPCross(uiData.CrossTarget.UserInfo.UserId);
		bsData.UpdateFlag = uiData.AfterBattleUpdate;
		bsData.ClickAction = afterClickBattle;
		BattleReadyController.OpenBattleReadyUI(SID.CrossController, bsData, BattleReadyUIType.Friend);
	}

	static void afterClickBattle()
	{
		var uiData = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);
		// Runs when the battle button is clicked and resets Step to NORMAL.
		uiData.Step = CrossStep.NORMAL;
	}
	#endregion

	#region 存取資料

	#region 區域
	/// <summary>
	/// Takes the first two decimal digits of ladder as two numbers, e.g. 35 gives [3, 5] and 123
	/// gives [1, 2]. A single-digit or negative value makes Substring or Parse throw.
	/// </summary>
	public static List<int> GetLadderArea(int ladder)
	{
		List<int> result = new List<int>();
		result.Add(int.Parse(ladder.ToString().Substring(0, 1)));
		result.Add(int.Parse(ladder.ToString().Substring(1, 1)));
		return result;
	}
	#endregion

	#region 階段狀態
	public static void RequestCross()
	{
		CoroutineV2.StartCoroutine(GetCrossStep());
	}

	private static bool CheckQueue(int check)
	{
		if (RequestQueue.Contains(check))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Has no RequestQueue guard, so every call sends. On success it stores the step, count, close
	/// time, channel and step count from result indices 0 to 4.
	/// </summary>
	public static IEnumerator GetCrossStep()
	{
		DebugEx.Log("SendRID111 : 天梯狀態");
		RID111Request req = new RID111Request();
		yield return NetManager.Send(req);

		if (req.IsResultCorrect())
		{
			if (req.Status == 0)
			{
				var uiData = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);
				var data = req.Result;

				uiData.SetCount();

				// The old step is captured before overwriting so the FIGHTING to NORMAL change can
				// raise BATTLE_COUNT_OVER.
				CrossStep oldStep = uiData.Step;
				CrossStep newStep = (CrossStep)data[0].IntValue;
				uiData.Step = (CrossStep)(int)data[0];
				uiData.CloseCrossTime = (int)data[2] + RandomEx.GetInt(1, 5); //1~5秒
				uiData.Channel = (string)data[3];
				uiData.StepCount = (int)data[4];
				uiData.StepFlag = false;
				uiData.CrossCount = (int)data[1];
				if (oldStep == CrossStep.FIGHTING && newStep == CrossStep.NORMAL)
				{
					PBDatas.UserData.UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.BATTLE_COUNT_OVER);
				}

				if (MainMenuController.CrossCountUI != null)
				{
					// A count of -1 hides the count UI, and any other value plays its motion; e.g.
					// -1 calls SetUI(false), 0 calls PlayMotion(true).
					bool status = ((int)data[1] == -1 ? 0 : 1) != 0;
					if (status)
					{
						MainMenuController.CrossCountUI.PlayMotion(true);
					}
					else
					{
						MainMenuController.CrossCountUI.SetUI(false);
					}
				}

				// Dispatched after every field is stored.
				ThisUIData.CrossEvent.DispatchCallback(CrossDataType.CROSS_MAIN_UPDATE);
			}
			else
			{
				int error = 16004;
				CommonMessage.createOkUI(PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
			}
		}
	}

	#endregion

	#region 個人資訊
	public static IEnumerator GetCrossUserInfo()
	{
		DebugEx.Log("SendRID112 : 天梯個人資訊");
		RID112Request req = new RID112Request();
		// If a user info request is already in flight, this returns at once, so a waiting caller
		// continues before that data arrives.
		if (CheckQueue(req.Rid))
		{
			yield break;
		}
		RequestQueue.Add(req.Rid);
		yield return NetManager.Send(req);
		RequestQueue.Remove(req.Rid);

		if (req.IsResultCorrect())
		{
			if (req.Status == 0)
			{
				var data = req.Result;

				var uiData = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);
				int newLadderId = (int)data[0];
				Json upData = data[4];
				// data[4] is a pair. A nonzero first value means promotion, and the second is the
				// previous ladder, shown with the new ladder data[0].
				bool upStatus = Convert.ToBoolean((int)upData[0]);
				int oldLadder = (int)upData[1];
				if (upStatus)
				{
					CrossUpLadderUI.addObject(MainControl.NowCanvas, oldLadder, (int)data[0]);
				}
				// The user info gets the profile data[1] with ladder data[0], then token and
				// update time.
				uiData.UserInfo.SetData(data[1], (int)data[0]);
				uiData.UserInfo.Token = (int)data[2];
				uiData.UserUpdateTime = (int)data[3];
				//(int)data[5] 0 不顯示 1 顯示
				if ((int)data[5] == 1)
				{
					//顯示晉級條廣告
					CrossRewardsAD.addObject(MainControl.NowCanvas);
				}
			}
			else
			{
				int error = 16004;
				CommonMessage.createOkUI(PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
			}
		}
	}

	#endregion

	#region 天梯排行榜
	public static IEnumerator GetCrossRankInfo()
	{
		DebugEx.Log("SendRID113 : 天梯首頁排行");
		RID113Request req = new RID113Request();
		if (CheckQueue(req.Rid))
		{
			yield break;
		}
		RequestQueue.Add(req.Rid);
		yield return NetManager.Send(req);
		RequestQueue.Remove(req.Rid);

		if (req.IsResultCorrect())
		{
			if (req.Status == 0)
			{
				var data = req.Result;
				var uidata = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);

				// "t" is the total count and "r" the entries; the list is cleared before
				// rebuilding so it matches this response only.
				uidata.RankCount = (int)data["t"];

				Json rankData = data["r"];
				uidata.UpdateLadderFlag(CrossRankUpdateType.MAIN);
				int length = rankData.Count;
				uidata.CrossMainRankLists.Clear();
				for (int i = 0; i < length; i++)
				{
					List<CrossSimpleRankData> rLists = new List<CrossSimpleRankData>();
					CrossSimpleRankData infoData = new CrossSimpleRankData();
					infoData.SetData(rankData[i]);
					uidata.CrossMainRankLists.Add(infoData);
				}
			}
			else
			{
				int error = 16004;
				CommonMessage.createOkUI(PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
			}
		}
	}
	#endregion

	#region 分區排行
	/// <summary>
	/// Unlike the queued fetches, this sends on every call; results are stored per type.
	/// </summary>
	public static IEnumerator GetCrossRankListsInfo(CrossRankUpdateType type)
	{
		DebugEx.Log("SendRID114 : 天梯排行榜");
		RID114Request req = new RID114Request(type);
		yield return NetManager.Send(req);

		if (req.IsResultCorrect())
		{
			if (req.Status == 0)
			{
				var uidata = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);
				List<CrossInfoData> data = new List<CrossInfoData>();

				Json rankData = req.Result["r"];
				int length = rankData.Count;
				for (int i = 0; i < length; i++)
				{
					//N 名次 
					//user_id 用户ID 
					//name 角色名称 
					//head 角色头像ID 
					//level 等级 
					//ladder 天梯段位 
					//rank 角色战力 
					//point 天梯分数
					//total_ability 队伍能力值 
					CrossInfoData info = new CrossInfoData();
					// Entries are parsed with ladder 0, so Ladder stays 0 on every row.
					info.SetData(rankData[i],0);
					data.Add(info);
				}

				CrossInfoData userInfo = new CrossInfoData();
				// "s" is the player's own row, stored separately from the list for the same type.
				userInfo.SetData(req.Result["s"],0);
				uidata.UpdateUserRankInfo(type, userInfo);

				uidata.UpdateLadderRankInfo(type, data);

				//名次完才訂制資料 
				uidata.UpdateLadderFlag(type);
			}
			else
			{
				int error = 16004;
				CommonMessage.createOkUI(PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
			}
		}
	}
	#endregion

	#region 尋找對手
	/// <summary>
	/// The pending delayed retry; StopDelayCall stops it before any new request or cancel.
	/// </summary>
	private static IEnumeratorV2 DelayCallMatch { get; set; }
	/// <summary>
	/// Callback of the latest search, reused when PollingBack restarts on id 115.
	/// </summary>
	private static Action AfterMatch { get; set; }

	/// <summary>
	/// Status 0 stores the target and optional key, closes the search box, invokes after and clears
	/// Matching. Other statuses clear Matching, show a message or retry, and invoke after, except
	/// status 13, which keeps searching.
	/// </summary>
	public static IEnumerator GetCrossBattleTarget(bool type, System.Action after = null)
	{
		DebugEx.Log("SendRID115 : 天梯尋找對手");
		// Stored before sending so PollingBack can repeat the same flow.
		AfterMatch = after;
		Matching = true;
		RID115Request req = new RID115Request(type);
		yield return NetManager.Send(req);

		if (req.IsResultCorrect())
		{
			var uidata = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);
			if (req.Status == 0)
			{
				cancelSearch();

				//對戰的目標資訊
				uidata.CrossTarget.SetInfo(req.Result);
				// When "k" is absent, CrossKey keeps its previous value.
				if (req.Result.ContainsKey("k"))
				{
					PBDatas.UserData.CrossKey = (int)req.Result["k"];
				}

				if (after != null)
				{
					after.Invoke();
				}
				Matching = false;
			}
			else
			{
				bool afterBool = true;
				// Every failure clears Matching; only status 13 sets it back.
				Matching = false;
				switch (req.Status)
				{
					case 11://撮合等待超時
						Matching = false;
						break;
					case 12://擁有分數不符合配對條件
						CommonMessage.createOkUI(PBSettingsV3.Cross.String[33].Msg, null, string.Empty, string.Empty);
						break;
					case 13://配對中等待
						{
							//添加配對中的UI
							if (_SearchObj == null)
							{
								var data = MessageNormalMethod.CreateYes("網路狀況可能會影響配對速度\n建議玩家在連線穩定的環境遊玩",
									FindCancel);
								data.TitleName = "尋找對手中";
								data.EnterBtnName = "取消";
								_SearchObj = (MessageNormal)MessageManager.AddMessage(MainControl.NowCanvas, data);
								_SearchObj.AddTitlePointAnim(140);
							}
							// Status 13 suppresses after because the search continues, keeps
							// Matching set and schedules DelayRequestAgain.
							afterBool = false;
							Matching = true;
							StopDelayCall();
							// The previous retry is stopped first so at most one delayed request
							// waits.
							DelayCallMatch = CoroutineV2.Single(DelayRequestAgain(after));
							DelayCallMatch.Start();
						}
						break;
					case 14://其他玩家戰報發生未知錯誤
						CommonMessage.createOkUI(PBSettingsV3.Cross.String[50].Msg, null, string.Empty, string.Empty);
						break;
					case 15://其他玩家的戰鬥資料未通過驗證
						CommonMessage.createOkUI(PBSettingsV3.Cross.String[51].Msg, null, string.Empty, string.Empty);
						break;
					case 16:
						// Refetches user info, then repeats the search with the same type and
						// callback; afterBool stays true, so after also runs now.
						CoroutineV2.StartCoroutine(UpdateUserInfo(type, after));
						break;
					case 17://尋找玩家資料正在更新中
						CommonMessage.createOkUI(PBSettingsV3.Cross.String[52].Msg, null, string.Empty, string.Empty);
						break;
					default://未知錯誤
						CommonMessage.createOkUI(PBSettingsV3.String[16004].Msg, null, string.Empty, string.Empty);
						break;
				}
				if (afterBool)
				{
					if (after != null)
					{
						after.Invoke();
					}
				}
			}
		}
	}

	/// <summary>
	/// 停止配對動作
	/// </summary>
	/// <param name="param"></param>
	static void FindCancel(params object[] param)
	{
		// Button handler of the search box. It stops the retry and sends the request with false,
		// passing cancelSearch so the box closes on status 0 or any status other than 13.
		StopDelayCall();
		CoroutineV2.Single(GetCrossBattleTarget(false, cancelSearch)).Start();
	}

	static void cancelSearch()
	{
		if (_SearchObj != null)
		{
			_SearchObj.Clear();
			_SearchObj = null;
		}
	}

	static IEnumerator UpdateUserInfo(bool type, System.Action after = null)
	{
		yield return GetCrossUserInfo();
		CoroutineV2.StartCoroutine(GetCrossBattleTarget(type, after));
	}

	/// <summary>
	/// Waits the time in PBSettingsV3.Fixed[2409], then re-sends the search with true; the argument
	/// becomes that search's after.
	/// </summary>
	public static IEnumerator DelayRequestAgain(System.Action cancel)
	{
		yield return CoroutineV2.WaitTime(PBSettingsV3.Fixed[2409].Value)
			.Then(GetCrossBattleTarget(true, cancel))
			.Start();
	}
	#endregion

	#region 尋找對手到對戰畫面 動作

	public static IEnumerator AfterFindTarget()
	{
		//1_更新天梯狀態 (對戰完畢無法跳回天梯首頁)
		//2_打開ShowTheme Main
		//3_更新Main _crossCountUI
		yield return CoroutineV2.StartCoroutine(GetCrossStep());
		CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CrossController, SID.MainController));
		PBDatas.MainMenuData.Event.DispatchCallback(MainMenuEventType.CROSS_BATTLE_COUNT);
	}
	#endregion

	public static void StopDelayCall()
	{
		if (DelayCallMatch != null)
		{
			DelayCallMatch.Stop(true);
		}
	}
	#region 戰報讀取

	/// <summary>
	/// 讀取目前戰報的全部
	/// </summary>
	/// <returns></returns>
	public static IEnumerator GetCrossReportInfo(Json lists = null)
	{
		// Without lists it replaces ReportInfo through SetData; with lists it passes the response
		// to SetNewData.
		DebugEx.Log("SendRID116 : 戰報資訊");
		RID116Request req = new RID116Request(lists);
		if (CheckQueue(req.Rid))
		{
			yield break;
		}
		RequestQueue.Add(req.Rid);
		yield return NetManager.Send(req);
		RequestQueue.Remove(req.Rid);

		if (req.IsResultCorrect())
		{
			if (req.Status == 0)
			{
				Json data = req.Result;

				var uidata = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);
				uidata.ReportCount = (int)data["t"];
				// Marks reports fresh, undoing the ReportUpdate set in ShowStage after a battle.
				uidata.ReportUpdate = false;
				if (lists == null)
				{
					uidata.ReportInfo.SetData(data);
				}
				else
				{
					uidata.ReportInfo.SetNewData(data);
				}
			}
			else
			{
				int error = 39;
				CommonMessage.createOkUI(PBSettingsV3.Cross.String[error].Msg, null, string.Empty, string.Empty);
			}
		}
	}

	/// <summary>
	/// 更新指定戰報的已讀狀態
	/// </summary>
	/// <returns></returns>
	public static IEnumerator UpdateCrossReportNew(List<string> lists)
	{
		DebugEx.Log("SendRID117 : 天梯戰報讀取");
		RID117Request req = new RID117Request(lists);
		yield return NetManager.Send(req);
		// A successful response changes no local state; only the send matters.
		if (req.IsResultCorrect() && req.Status == 0)
		{
		}
	}

	/// <summary>
	/// 查詢特定戰鬥詳情
	/// </summary>
	/// <returns></returns>
	public static IEnumerator GetRecordTeamInfo(string id)
	{
		DebugEx.Log("SendRID118 : 天梯戰報內容");
		RID118Request req = new RID118Request(id);
		yield return NetManager.Send(req);

		if (req.IsResultCorrect())
		{
			if (req.Status == 0)
			{
				var data = req.Result;

				var uidata = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);
				uidata.SetRecordTeamData(data);
			}
			else
			{
				int error = 39;
				CommonMessage.createOkUI(PBSettingsV3.Cross.String[error].Msg, null, string.Empty, string.Empty);
			}
		}
	}

	#endregion

	#region 天梯結算畫面
	/// <summary>
	/// Type 0 stores the final reward data. Any other type grants the "r" and "k" resources, clears
	/// the report lists and refetches user info.
	/// </summary>
	public static IEnumerator GetCrossRewardsInfo(int type = 0)
	{
		DebugEx.Log("SendRID119 : 天梯結算獎勵");
		RID119Request req = new RID119Request(type);
		yield return NetManager.Send(req);

		if (req.IsResultCorrect())
		{
			if (req.Status == 0)
			{
				var data = req.Result;

				var uidata = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);
				if (type == 0)
				{
					uidata.FinalReward.SetData(req.Result);
				}
				else
				{
					//r 為取得的獎勵資源，加入玩家資源
					PBResource.ExAddResourceItemsFromServer(req.Result["r"], true);
					//k	為取得戰報獎勵的玩家集合
					ResourceManager.AddResourceItemsFromServer(req.Result["k"]);

					uidata.ReportInfo.ClearReportLists();
					CoroutineV2.Single(GetCrossUserInfo()).Start();
				}
			}
			else
			{
				// Error 48 is the default, status 11 uses 49 and status 12 uses 57.
				int error = 48;
				switch (req.Status)
				{
					case 11: //今日戰報已領取
						error = 49;
						break;
					case 12:
						//階段奖励可领取日已过
						error = 57;
						break;
				}
				CommonMessage.createOkUI(PBSettingsV3.Cross.String[error].Msg, null, string.Empty, string.Empty);
			}
		}
	}
	#endregion
	#endregion
}
