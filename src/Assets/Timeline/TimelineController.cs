/*
 * Runs a timeline screen. A ring picks a year, and the controller loads that year's events through
 * request 392 when the cached data needs an update. It filters the events by the chosen type into
 * _yearInfoShow, which the list rows and the book index into. Clicking an event opens the book
 * and, if the event still holds gold, claims it through request 394, or through request 395 for
 * century events. "Get all" claims the whole year and then each century event in turn. IsRollable
 * locks the filter button while a request or ring animation runs.
 */
using Common.Audio;
using Common.Data;
using Common.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Component = UnityEngine.Component;
using Random = UnityEngine.Random;
using Assets.Common.Scripts.Stage;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Net;
using Engine.Resource;

namespace Assets.Timeline
{
	public class TimelineController : BaseUIStage
	{
		const int MAX_HEIGHT = 940;
		[HeavyDutyInspector.Comment("齒輪", HeavyDutyInspector.CommentType.Info)]
		public TimelineAnnualRing TimelineRing;
		[HeavyDutyInspector.Comment("事件列表", HeavyDutyInspector.CommentType.Info)]
		public ScrollRectV2 EventList;
		[HeavyDutyInspector.Comment("標題物件", HeavyDutyInspector.CommentType.Info)]
		public GameObject GObjTitle;
		[HeavyDutyInspector.Comment("打開書本", HeavyDutyInspector.CommentType.Info)]
		public TimelineBook GObjEventDetail;
		[HeavyDutyInspector.Comment("篩選列表", HeavyDutyInspector.CommentType.Info)]
		public GameObject GObjEventTypePanel;
		[HeavyDutyInspector.Comment("篩選列表目前類別顯示", HeavyDutyInspector.CommentType.Info)]
		public Text TxCurrentEventType;
		[HeavyDutyInspector.Comment("篩選列表文字", HeavyDutyInspector.CommentType.Info)]
		public Text[] TxEventType;
		[HeavyDutyInspector.Comment("篩選列表按鈕", HeavyDutyInspector.CommentType.Info)]
		public ButtonEx2 BtnFilter;

		[HeavyDutyInspector.Comment("全部領取按鈕", HeavyDutyInspector.CommentType.Info)]
		public GameObject ObjGetAllBtn;

		/// <summary>
		/// -1 means no book has been opened yet. OnClickNext and OnClickPrev step from this index
		/// through _yearInfoShow.
		/// </summary>
		private int _showingBookIndex = -1;
		int _currentYear;
		TimelineUIData.TimelineYearData _yearInfo;
		/// <summary>
		/// Holds only the events of _yearInfo that match _currentSelectType. List rows, the book
		/// and _showingBookIndex all use positions in this list, not in the full year list.
		/// </summary>
		List<TimelineEventItemInfo> _yearInfoShow;
		TimelineEventType _currentSelectType;
		bool _isRollable;

		public override SID NowSID { get { return SID.TimelineController; } }

		TimelineUIData ThisUIData => (TimelineUIData)UIData;

		public bool IsRollable
		{
			get => _isRollable;
			// Setting true enables the ring search, but setting false leaves it as it was. The
			// filter button follows the value both ways.
			private set
			{
				_isRollable = value;
				if (_isRollable)
				{
					TimelineRing.SetSearchInteractable(_isRollable);
				}
				BtnFilter.enabled = _isRollable;
			}
		}

		/// <summary>
		/// The title and the guide are created only when a server connection exists. The stage
		/// stays hidden until ShowStage has loaded its data.
		/// </summary>
		public override void AwakeStage()
		{
			PBAudio.Play(AudioID.BG_City);
			if (Engine.Net.NetManager.IsConnectToServer())
			{
				var ptInfo = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.CITY, GuideBook.SubPageType.TimeLine, 1);
				GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.TimeLine);
				UITitle.CreateTitle(GObjTitle, global::Common.Settings.PBSettingsV3.String[1801].Msg, OnReturn, ptInfo);
			}
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// The order matters here. The year list is refreshed first when flagged, so the ring gets
		/// current years. Then the current year is read from the ring's index, and its events are
		/// loaded without the ring animation before the stage is shown.
		/// </summary>
		public override IEnumerator ShowStage(SID fromSid, object[] param)
		{
			IsRollable = true;
			if (ThisUIData.UpdateYearList)
			{
				yield return CoroutineV2.StartCoroutine(AskYearList());
			}
			TimelineRing.SetYearData(ThisUIData);
			_currentYear = ThisUIData.Years[TimelineRing.CurrentIdxYear];
			yield return CoroutineV2.StartCoroutine(AskYearEventDataWithoutAnimation(_currentYear));
			this.gameObject.SetActive(true);
			GObjEventTypePanel.SetActive(false);
		}

		/// <summary>
		/// Static so other screens can refresh the year list. The result is stored into the UI data
		/// before Status is checked, so a nonzero status only logs.
		/// </summary>
		public static IEnumerator AskYearList()
		{
			// 391 時間軸
			var req391 = new RID391Request();
			yield return Engine.Net.NetManager.Send(req391);
			if (req391.IsResultCorrect())
			{
				((TimelineUIData)PBDatas.UIDatas.UI(SID.TimelineController)).SetData(req391.Result);
				if (req391.Status != 0)
				{
					DebugEx.Log("RID 391 Request Status : " + req391.Status);
					yield break;
				}
			}
		}
		/// <summary>
		/// Each read builds a new delegate, which returns to the city theme.
		/// </summary>
		public System.Action OnReturn
		{
			get
			{
				return () =>
				{
					CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CityController));
				};
			}
		}
		public void OnCardPack()
		{
			CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CardPackController, new object[] { SID.TimelineController }));
		}

		/// <summary>
		/// Picking the year already shown only unlocks rolling. Any other year starts the animated
		/// load.
		/// </summary>
		public void OnTimelineAskYearData(int year)
		{
			if (_currentYear == year)
			{
				IsRollable = true;
				return;
			}
			_currentYear = year;
			StartCoroutine(AskYearEventData(year));
		}
		/// <summary>
		/// Used for the first display. Cached data skips the request. A nonzero status plays the
		/// cancel sound and returns before the reward button is refreshed.
		/// </summary>
		IEnumerator AskYearEventDataWithoutAnimation(int year)
		{
			IsRollable = false;
			if (!ThisUIData.NeedUpdateYearData(year))
			{
				UpdateEventList();
				IsRollable = true;
				UpdateThisYearReward();
				yield break;
			}
			var req392 = new RID392Request(year);
			yield return Engine.Net.NetManager.Send(req392);

			if (req392.IsResultCorrect())
			{
				if (req392.Status != 0)
				{
					DebugEx.LogError("RID 392 Request Status: " + req392.Status);
					IsRollable = true;
					PBAudio.Play(AudioID.Cancel);
					yield break;
				}
				ThisUIData.SetYearData(year, req392.Result);
				UpdateEventList();
				IsRollable = true;
			}
			UpdateThisYearReward();
		}
		/// <summary>
		/// Plays the ring in, waits about one second, updates the data, plays the ring out, and
		/// waits one more second before unlocking. Status is checked before IsResultCorrect, so a
		/// failed status keeps the list as it was but still refreshes the reward display for the
		/// new year.
		/// </summary>
		IEnumerator AskYearEventData(int year)
		{
			IsRollable = false;
			var RingAnimator = TimelineRing.GetComponent<Animator>();
			RingAnimator.Play("TimelineMoveIn");

			if (!ThisUIData.NeedUpdateYearData(year))
			{
				yield return new WaitForSeconds(1f);
				UpdateEventList();
				UpdateThisYearReward();
				RingAnimator.Play("TimelineMoveOff");
				PBAudio.Play(AudioID.InCrease);
				yield return new WaitForSeconds(1f);
				PBAudio.Play(AudioID.InCrease);
				IsRollable = true;
				yield break;
			}

			var req392 = new RID392Request(year);
			yield return Engine.Net.NetManager.Send(req392);
			yield return new WaitForSeconds(1f);
			if (req392.Status != 0)
			{
				DebugEx.LogError("RID 392 Request Status: " + req392.Status);
				UpdateThisYearReward();
				RingAnimator.Play("TimelineMoveOff");
				PBAudio.Play(AudioID.InCrease);
				yield return new WaitForSeconds(1f);
				PBAudio.Play(AudioID.InCrease);
				IsRollable = true;
				yield break;
			}
			if (req392.IsResultCorrect())
			{
				ThisUIData.SetYearData(year, req392.Result);
				_yearInfo.ReCheckReward();
				UpdateEventList();
				PBAudio.Play(AudioID.InCrease);
				RingAnimator.Play("TimelineMoveOff");
				UpdateThisYearReward();
				yield return new WaitForSeconds(1f);
				PBAudio.Play(AudioID.InCrease);
				IsRollable = true;
			}
		}
		/// <summary>
		/// Rebuilds the filtered list from the cached year detail. The type label comes from string
		/// entry 1806 plus the type index; for example, type 2 gives entry 1808. A missing detail
		/// empties the list but leaves _yearInfoShow as it was.
		/// </summary>
		void UpdateEventList()
		{
			_yearInfo = ThisUIData.GetYearEventDetail(_currentYear);
			var temp = (int)_currentSelectType;
			TxCurrentEventType.text = global::Common.Settings.PBSettingsV3.String[1806 + temp].Msg;
			if (_yearInfo == null)
			{
				EventList.itemCount = 0;
			}
			else
			{
				_yearInfoShow = _yearInfo.GetEventItemInfoByType(_currentSelectType);
				EventList.itemCount = _yearInfoShow.Count;
			}
		}
		/// <summary>
		/// Fills a row object with the filtered event at the given index.
		/// </summary>
		public void UpdateListItem(int index, GameObject item)
		{
			item.GetComponent<TimelineEventItem>().SetData(index, _yearInfoShow[index]);
		}
		/// <summary>
		/// The index is checked against the filtered list. Events of a type outside the listed
		/// cases are ignored without opening the book.
		/// </summary>
		public void OnClickTimelineItem(int index)
		{
			// 檢查是否符合 與TimelineEventItem Format 同
			if (index < 0 || index >= _yearInfoShow.Count)
				return;
			switch (_yearInfoShow[index].Type)
			{
				case TimelineEventType.DISCOVER:
				case TimelineEventType.NOTICE:
				case TimelineEventType.MEET:
				case TimelineEventType.CROSS:
				case TimelineEventType.BREAK:
				case TimelineEventType.AWAKE:
				case TimelineEventType.FINISH:
				case TimelineEventType.CENTURY:
					break;
				default:
					return;
			}
			_showingBookIndex = index;
			GObjEventDetail.SetData(index, _yearInfoShow);
			CoroutineV2.StartCoroutine(CheckIndexReward(index));
		}
		/// <summary>
		/// Only events with positive gold are claimed. Request 394 takes the event's position in
		/// the full year list, so the filtered index is mapped back with IndexOf. For example, the
		/// second shown event may be the fifth of the year, giving 4. Century events claim by
		/// config id instead.
		/// </summary>
		IEnumerator CheckIndexReward(int index)
		{
			if (_yearInfoShow[index].Gold <= 0) yield break;
			var indexInTotalYear = _yearInfo.EventItemInfo.IndexOf(_yearInfoShow[index]);
			if (indexInTotalYear < 0 || indexInTotalYear >= _yearInfo.EventItemInfo.Count) yield break;
			if (_yearInfoShow[index].Type == TimelineEventType.CENTURY)
			{
				yield return CoroutineV2.StartCoroutine(AskConfigReward(_yearInfoShow[index]));
			}
			else
			{
				yield return CoroutineV2.StartCoroutine(AskEvnetReward(_currentYear, indexInTotalYear));
			}
			UpdateEventList();
			_yearInfo.ReCheckReward();
			UpdateThisYearReward();
		}
		/// <summary>
		/// Shows the get-all button while the current year's detail still has gold. This relies on
		/// that detail being cached.
		/// </summary>
		void UpdateThisYearReward()
		{
			TimelineRing.UpdateThisYearReward();
			ObjGetAllBtn.SetActive(ThisUIData.GetYearEventDetail(_currentYear).HasReward);
		}
		/// <summary>
		/// The config id is Data[0]. With rewardList, the items are collected for one combined
		/// display; otherwise only the first returned item is shown. Clearing the id from
		/// RewardConfigIds and recomputing HasAnyReward keeps the reward flags in step with the
		/// claim.
		/// </summary>
		IEnumerator AskConfigReward(TimelineEventItemInfo info, List<IResourceItem> rewardList = null)
		{
			var configId = (int)info.Data[0];
			// 領取(世紀)獎勵
			var req = new RID395Request(configId);
			yield return Engine.Net.NetManager.Send(req);
			if (req.IsResultCorrect() && req.Status == 0)
			{
				IResourceItem[] itemList = Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);
				info.ResetGold();
				if (rewardList != null)
				{
					foreach (var item in itemList)
					{
						rewardList.Add(item);
					}
				}
				else
				{
					CoroutineV2.StartCoroutine(SingleRewardPanel.addObject(itemList[0]));
				}
                if (ThisUIData.RewardConfigIds.Contains(configId))
                {
                    ThisUIData.RewardConfigIds.Remove(configId);
                }
				_yearInfo.ReCheckReward();
				// HasAnyReward stays true while any cached year still has an event with gold.
				var count = ThisUIData._yearData.Where(c => c.Value.HasReward == true).Count();
				ThisUIData.HasAnyReward = count > 0;
			}
		}
		/// <summary>
		/// Index -1 asks for every reward of the year. Any other index claims one event by its
		/// position in the full year list.
		/// </summary>
		IEnumerator AskEvnetReward(int year, int index, List<IResourceItem> rewardList = null)
		{
			// 領取獎勵
			var req = new RID394Request(year, index);
			yield return Engine.Net.NetManager.Send(req);
			if (req.IsResultCorrect() && req.Status == 0)
			{
				IResourceItem[] itemList = Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);
				// On the year-wide path, gold is cleared only on the filtered events.
				// RequestAllReward later clears the rest.
				if (index == -1)
				{
					if(rewardList != null)
					{
						foreach(var item in itemList)
						{
							rewardList.Add(item);
						}
					}
					foreach (var item in _yearInfoShow)
					{
						item.ResetGold();
					}
				}
				else
				{
					CoroutineV2.StartCoroutine(SingleRewardPanel.addObject(itemList[0]));
					_yearInfo.EventItemInfo[index].ResetGold();
				}

				_yearInfo.ReCheckReward();
				var count = ThisUIData._yearData.Where(c => c.Value.HasReward == true).Count();
				ThisUIData.HasAnyReward = count > 0;
			}
		}
		/// <summary>
		/// The year-wide claim runs first, then each century claim runs serially into the same
		/// rewardList. The item counts are summed into one GoldItem built from JSON; for example,
		/// counts 30 and 20 give "[1,50]". After the panel, gold is cleared on every event of the
		/// year, whatever the request results were.
		/// </summary>
		IEnumerator RequestAllReward()
		{
			var rewardList = new List<IResourceItem>();
			yield return CoroutineV2.StartCoroutine(AskEvnetReward(_currentYear, -1, rewardList));
			var centuryEventCoroutine = _yearInfo.EventItemInfo.Where(x => x.Type == TimelineEventType.CENTURY).ToList();
			if (centuryEventCoroutine != null && centuryEventCoroutine.Count > 0 )
			{
				var CoroutineList = new List<IEnumerator>();
				// 創建世紀領獎協程List
				foreach (var item in centuryEventCoroutine)
				{
					CoroutineList.Add(AskConfigReward(item, rewardList));
				}
				if (CoroutineList.Count > 0)
				{
					// 依序執行協程領世紀獎勵
					yield return CoroutineV2.Serial(CoroutineList.ToArray()).Start();
				}
			}
			// 將領取結果顯示
			var tempAmount = 0;
			// 計算總金額
			foreach (var item in rewardList)
			{
				tempAmount += item.Count;
			}
			// 製作金錢道具
			GoldItem item2 = new GoldItem(Json.Parse("[" + 1 +","+ tempAmount.ToString() +"]"));
			yield return CoroutineV2.StartCoroutine(SingleRewardPanel.addObject(item2));
			// 更新畫面
			_yearInfo.EventItemInfo.ForEach(x=>
			{
					x.ResetGold();
			});
			UpdateEventList();
			_yearInfo.ReCheckReward();
			UpdateThisYearReward();
		}

		public void OnCloseTypePanel()
		{
			GObjEventTypePanel.SetActive(false);
		}

		/// <summary>
		/// Toggles the filter panel. Only when it opens are its labels rewritten from entries 1806
		/// plus i, with the current type wrapped in the format from entry 1833.
		/// </summary>
		public void OnClickChangeEventType()
		{
			// 顯示部分
			GObjEventTypePanel.SetActive(!GObjEventTypePanel.activeInHierarchy);
			// 沒顯示就不刷新了
			if (GObjEventTypePanel.activeInHierarchy)
			{
				var type = (int)_currentSelectType;
				for (int i = 0; i < TxEventType.Length; i++)
				{
					if (i == type)
					{
						TxEventType[i].text = String.Format(global::Common.Settings.PBSettingsV3.String[1833].Msg, $"{(global::Common.Settings.PBSettingsV3.String[1806 + i].Msg)}");
						continue;
					}
					TxEventType[i].text = global::Common.Settings.PBSettingsV3.String[1806 + i].Msg;
				}
			}
		}

		/// <summary>
		/// The int is cast straight to the enum. Rebuilding the list changes what the positions
		/// used by an open book refer to.
		/// </summary>
		public void OnChoseEventType(int type)
		{
			GObjEventTypePanel.SetActive(false);
			_currentSelectType = (TimelineEventType)type;
			UpdateEventList();
		}

		/// <summary>
		/// Stops at the last filtered event.
		/// </summary>
		public void OnClickNext()
		{
			if (_showingBookIndex + 1 >= _yearInfoShow.Count) return;
			OnClickTimelineItem(_showingBookIndex + 1);
		}

		/// <summary>
		/// Stops at the first event; the initial -1 also stops here.
		/// </summary>
		public void OnClickPrev()
		{
			if (_showingBookIndex <= 0) return;
			OnClickTimelineItem(_showingBookIndex - 1);
		}

		public void OnClickGetAll()
		{
			CoroutineV2.StartCoroutine(RequestAllReward());
		}
	}
}
