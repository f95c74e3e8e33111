/*
 * Holds the daily and activity tasks received from the server, a filtered and sorted copy for
 * display, and a countdown to the next server refresh. SetData rebuilds DailyList from the daily
 * and act arrays and starts the countdown from the time field. When the countdown ends, the
 * achievement and daily task requests run in sequence and DailyInfoEvent dispatches Update_Flag.
 * Count properties return 0 after Clear has set DailyList to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

using Common;
using Common.Settings;
using Common.Settings.TablesV3;

namespace Common.GameDatas {
	public class DailyTaskData : IGameDatas 
	{
		private DailyTaskEvent _dailyInfoEvent = new DailyTaskEvent();

		public DailyTaskData()
		{
			this.FilterType = DailyTaskType.ALL;
			this.TempList = new List<DailyStruct>();
		}

		public void Clear()
		{
			this.DailyList = null;
			
			TimerEx.RemoveTimer(this);
			this._dailyInfoEvent.RemoveAllCallbacks();
		}



		public bool CountFlag{get;set;}
		public DailyTaskEvent DailyInfoEvent {
			get {
				return _dailyInfoEvent;
			}
		}
		public bool UpdateFlag {get; private set;}
		private int UpdateTime {set;get;}
		public List <DailyStruct> DailyList {get; private set;}
		public List <DailyStruct> TempList {set;get;}
		public DailyTaskType FilterType {get;set;}

		public void SetData(Json datas)
		{
			var dailyAry = datas["daily"];
			this.UpdateTime = (int)datas["time"];
			this.UpdateFlag = true;

			this.DailyList = new List<DailyStruct>();
			
			var dailyCount = dailyAry.Count;
			for (int i = 0; i < dailyCount; i++) {
				var c = dailyAry[i];
				var d = new DailyStruct();
				// Each entry is read as an id followed by a numeric value.
				d.SetData(c[0].IntValue,DailyTaskType.DAY,c[1].DoubleValue, false);	//每日任務
				DailyList.Add(d);
			}
			
			var actAry = datas["act"];

			var count = actAry.Count;
			var hcheck = false;
			for (int i = 0; i < count; i++) {
				var c = actAry[i];
				var b = new DailyStruct();
				b.SetActivityData(c[0].IntValue,c[1].DoubleValue);

				hcheck = PBSettingsV3.DailyTask.ActTask [b.ID].MailReward.ExIsNull()||
					PBSettingsV3.DailyTask.ActTask [b.ID].MailReward == 0;
				
				// Solved activity tasks are left out when their MailReward setting is present and
				// nonzero; solved ones without a mail reward stay.
				if (b.Solve && !hcheck)
					continue;

				DailyList.Add (b);
			}
			
			SetCount();				//開啟計時器
		}

		public void SortList()
		{
			this.removeMailReward ();

			//沒在收取版
			this.TempList.Clear();
			
			if (this.FilterType == DailyTaskType.ALL) 
			{
				// Tasks are ordered by the integer value of their status, ties by TimeStamp.
				this.TempList = DailyList.OrderBy(c=>(int)c.TaskStatus).ThenBy(v=>v.TimeStamp).ToList();
			} 
			else 
			{

				foreach(var d in DailyList)
				{
					if(d.Type == this.FilterType) 
					{
						this.TempList.Add(d);
					}
				}

				this.TempList = this.TempList.OrderBy(c=>(int)c.TaskStatus).ThenBy(v=>v.TimeStamp).ToList();
			}
		}

		private void removeMailReward()
		{
			bool okFlag = false;
			List<DailyStruct> ret = new List<DailyStruct> ();
		    
			var count = this.DailyList.Count;

			for (var i = 0; i< count; i++) {
				var item = this.DailyList[i];
				// Same rule as in SetData: solved activity tasks with a nonzero MailReward are
				// removed before sorting. They are collected first and removed afterwards, so the
				// list does not change while it is being indexed.
				okFlag = item.IsActivity && ((PBSettingsV3.DailyTask.ActTask [item.ID].MailReward != 0) && item.Solve);
				if (okFlag) {
					ret.Add (item);
				}
			}

			ret.ForEach ((x) => {
				DailyList.Remove (x);
			});
		}

		public void SetClear(int taskID)
		{
			var theRmove = this.DailyList.FirstOrDefault (c => (c.AchieveID == taskID));

			if (theRmove == null) {
				DebugEx.LogError("ERROR 每日任務Clear 查無此ID",taskID);
				return;
			}

			this.DailyList.Remove (theRmove);
		}

		public int CavReceiveCount
		{
			get
			{	return (this.DailyList == null)? 0: this.DailyList.Where(c=>c.TaskStatus == DailyTaskStatus.Receive).Count();}
		}

		public int NotFinishCount
		{
			get
			{	return (this.DailyList == null)? 0: this.DailyList.Where(c=>c.TaskStatus == DailyTaskStatus.Ing).Count();}
		}

		// 基本上Server會發自動刷新的 Event 來一個一個的加入新Client的Event
		public void SetCount()
		{	
			if (this.CountFlag == true) {
				this.CountFlag = false;
			}
			
			// Each second writes the remaining time back to UpdateTime; on completion the timer is
			// removed and UpdateFlag cleared before the refresh coroutine starts.
			TimerEx.Countdown(this, this.UpdateTime).On1Second(
				(x) => {
					this.UpdateTime = (int)x;
				}
			).OnCompleted(
				(x) => {
					this.UpdateTime = 0;
					TimerEx.RemoveTimer(this);
					this.UpdateFlag =false ;
					// Send rid 
					CoroutineV2.StartCoroutine(GetUpdateInfo());
				}
			).Start();
		}
		
		private IEnumerator GetUpdateInfo()
		{	
			// Runs the three requests one after another, so Update_Flag is dispatched only after
			// all of them finish.
			yield return CoroutineV2.Serial(
				AchieveManager.GetAchieveLockCondition(),
				AchieveManager.GetSolveAchieveId(),
				DailyTaskPanel.GetDailyTaskInfo(false)
				);

			this.DailyInfoEvent.DispatchCallback(DailyTaskEvenType.Update_Flag);
		
		}
		
	}



}
