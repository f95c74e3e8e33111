/*
 * Tracks a 28-day login reward cycle from the server payload: the current day, the last received
 * day, the missing days in between, and the reward just granted. SetData builds the missing list
 * and resolves the reward tables into LoginMainStruct and SubLoginRewardStruct. It then adds any
 * granted items, raises Update_Flag, and starts a countdown that clears UpdateFlag and raises
 * Update_Flag again when it ends. The status and completion queries compare days with CurrentDay
 * capped at 28 and with the missing list, so they need SetData first. Clear resets the waiting
 * page and calls TimerEx.RemoveTimer(this).
 */
using System.Collections.Generic;

using Engine.Utility;
using Common.Settings;
using Common.Settings.TablesV3;
using Common.Players;
using Common.Resource;

public class LoginRewardEvent : Common.Event.BaseEvent<LoginRewardEvenType>
{

}

namespace Common.GameDatas
{

	public class LoginRewardData : IGameDatas
	{
        /// <summary>
        /// Public field that backs WaitingForShowFlag. Clear sets it back to NONE.
        /// </summary>
        public LoginRewardPageType _waitingForShowFlag = LoginRewardPageType.NONE;
        List<int> _missingDate;
        LoginRewardEvent _loginRewardInfoEvent = new LoginRewardEvent();

        public LoginRewardData()
        {

        }

        #region Public Method

        public void Clear()
        {
            _waitingForShowFlag = LoginRewardPageType.NONE;

            TimerEx.RemoveTimer(this);
        }

        #endregion

        /// <summary>
        /// 登入獎勵公告
        /// </summary>
        public LoginRewardEvent LoginRewardInfoEvent
        {
            get { return _loginRewardInfoEvent; }
        }

        /// <summary>
        /// 等待要秀出的畫面
        /// </summary>
        /// <value>The home page flag.</value>
        public LoginRewardPageType WaitingForShowFlag
        {
            get { return _waitingForShowFlag; }
        }

        /// <summary>
        /// 是否登入獎勵要去更新歐耶
        /// </summary>
        public bool UpdateFlag 
        {
            get;
            private set;
        }

        /// <summary>
        /// 獎勵刷新倒數時間
        /// </summary>
        public int UpdateTime 
        { 
            get;
            set;
        }

        /// <summary>
        /// 獎勵主體id
        /// </summary>
        public int MainID 
        { 
            get;
            private set;
        }

        /// <summary>
        /// server送來的目前日期
        /// </summary>
        public int CurrentDay 
        { 
            get;
            set;
        }

        /// <summary>
        /// 先前已經領取過了的日期
        /// </summary>
        public int HaveReceiveDay {
            get;
            set;
        }

        /// <summary>
        /// 按照日期由小到大排序所有遺失的日期
        /// </summary>
        public List<int> MissingDate
        {
            get { return _missingDate; }
        }

        /// <summary>
        /// 記錄該兩個獎勵表
        /// </summary>
        public LoginMainStruct MainStruct{
            get;
            private set;
        }

        /// <summary>
        /// 這次登入獎勵的獎勵(如果今日獎勵有獎勵卡片則需先保持GotPlayer直到登入獎勵展示完後再通知確認)
        /// </summary>
        public IResourceItem[] GetReward{
            get;
            set;
        }

         /// <summary>
        /// 屬性獎勵的id(如果沒有的話等於null)(等到登入獎勵展示完後通知是否確認)
        /// </summary>
        public string FinalPID {
            get;
            set;
        }

        /// <summary>
        /// 依照該日期給你回傳該獎勵的狀態
        /// </summary>
        public LoginRewardStatus GetStatusByDate(int date)
        {
            // Days up to CurrentDay are GOT unless they are in the missing list. Later days are
            // NOT_YET. With CurrentDay 5 and missing {4,5}: day 3 is GOT, day 4 is MISSING, day 6
            // is NOT_YET.
            if(date <= CurrentDay)
            {
                if(_missingDate.IndexOf(date) == -1)
                    return LoginRewardStatus.GOT;
                else
                    return LoginRewardStatus.MISSING;
            }
            else
                return LoginRewardStatus.NOT_YET;
        }

        /// <summary>
        /// 送除該漏掉的登入日
        /// </summary>
        public void RemoveMissDayFromList(int nDay)
        {
            // A day that is not in the list is ignored.
            if(MissingDate.IndexOf(nDay) == -1)
            {
                return;
            }
            MissingDate.Remove(nDay);
        }

        /// <summary>
        /// 目前領取了幾個登入獎勵(註： 领到当天理论可以多两个奖，用这个方法会不准。再加入补领的话也会不准确)
        /// </summary>
        public int GetCompleteAmount
        {
            get
            {
                // Days up to min(CurrentDay, 28) minus the missing days, capped at 28. CurrentDay
                // 30 with 2 missing gives 28 - 2 = 26.
                int nRealDay = CurrentDay < 28 ? CurrentDay : 28;
                int nComplete = nRealDay - MissingDate.Count;

                if(nComplete >= 28)
                    return 28;

                return nComplete;
            }
        }

        /// <summary>
        /// 是否有領到全部的獎勵  (需考慮到超過28天的狀況需視為領取到全部)
        /// </summary>
        public bool IsComplete{
            get{
                return (GetCompleteAmount >= 28);
            }
        }

        /// <summary>
        /// 是否有領到全部的獎勵(不考慮今天的天數)
        /// </summary>
        public bool IsCompleteTillCurrentDay{
            get{
                // Looks only at the missing list, not at how far the cycle has run.
                return (MissingDate.Count == 0);
            }
        }

        #region Public Method

        /// <summary>
        /// Sets the data.
        /// </summary>
        public void SetData(Json datas)
        {
            // A new list on each SetData replaces the previous one, including any
            // RemoveMissDayFromList changes.
            _missingDate = new List<int>();

            MainID = datas["id"].IntValue;
            
            MainStruct = new LoginMainStruct(MainID);

            CurrentDay = datas["d"].IntValue;

            UpdateTime = datas["time"].IntValue;

            HaveReceiveDay = datas["g"].IntValue;

            // Missing days run from HaveReceiveDay + 1 to min(CurrentDay, 28), inclusive. g 3 with
            // d 6 gives 4, 5, 6; g 6 with d 6 gives none.
            int nStartDate = HaveReceiveDay + 1;
            int nEndDate = CurrentDay < 28 ? CurrentDay : 28;

            for(int i = nStartDate ; i <= nEndDate;++i)
            {
                _missingDate.Add(i);
            }

            // Granted items are added to the player's resources here, before the card check reads
            // them.
            if(datas.ContainsKey("get"))
            {
                //登入獎勵如果式拿到道具要先加入道具(包含屬性卡片)
                IResourceItem[] thisReward = Engine.Resource.ResourceManager.AddResourceItemsFromServer(datas["get"]);
                FinalPID = null;
                //檢查是否有屬性獎勵卡片
                foreach(IResourceItem item in thisReward)
                {
                    // FinalPID is assigned only when a card matches Attendance[1]. Otherwise it
                    // stays null.
                    if(item.ResourceType == ResourceItemType.CARD)
                    {
                        //依照共同獎勵id找到該漢子的圖片
                        if(((PlayerDB)item).CardId == MainStruct.MainSetting.Attendance[1].IntValue)
                        {//達陣的位子
                            FinalPID = ((PlayerDB)item).PlayerId;
                        }
                    }
                }
                GetReward = thisReward;
            }
            else
            {
                FinalPID = null;
                GetReward = null;
            }

            // Dispatched only after every field is set, so listeners read the new values.
            UpdateFlag = true;
            LoginRewardInfoEvent.DispatchCallback(LoginRewardEvenType.Update_Flag);

            //開始計時
            SetCount();
        }

        /// <summary>
        /// 計數倒數
        /// </summary>
        public void SetCount()
        {
            // Counts down from UpdateTime. Each second UpdateTime takes the remaining value. At
            // the end UpdateFlag turns false, Update_Flag is raised again and
            // TimerEx.RemoveTimer(this) runs.
            TimerEx.Countdown(UpdateTime)
                .On1Second(x => 
                    { 
                        UpdateTime = (int)x;
                    })
                .OnCompleted(x => 
                    { 
                        UpdateFlag = false;
                        LoginRewardInfoEvent.DispatchCallback(LoginRewardEvenType.Update_Flag);
                    
                        TimerEx.RemoveTimer(this);
                    })
                .Start();
        }
        #endregion   
	}



    /// <summary>
    /// Resolves one row of the login reward table by id into its sub table and three reward items.
    /// If the row is missing, it logs a warning and leaves SubStruct, FixedReward, AttendanceReward
    /// and Cost null.
    /// </summary>
    public class LoginMainStruct
    {
        public int MainID { get; private set; }
        /// <summary>
        /// 連續登入獎勵的子獎勵表
        /// </summary>
        private SubLoginRewardStruct _subStruct;
        /// <summary>
        /// 再總表裡的內容
        /// </summary>
        public LoginRewardTable.Row MainSetting { get; private set; }

        /// <summary>
        /// 連續登入獎勵子表
        /// </summary>
        public SubLoginRewardStruct SubStruct { get { return _subStruct; } }

        /// <summary>
        /// 固定簽到獎勵
        /// </summary>
        private IResourceItem _fixedReward;
        public IResourceItem FixedReward { get { return _fixedReward; } }

        /// <summary>
        /// 特殊簽到獎勵
        /// </summary>
        private IResourceItem _attendanceReward;

        public IResourceItem AttendanceReward { get { return _attendanceReward; } }

        /// <summary>
        /// 連續登入花費
        /// </summary>
        private IResourceItem _cost;

        public IResourceItem Cost  { get { return _cost; } }

        /// <summary>
        /// 建構子
        /// </summary>
        public LoginMainStruct(int nID)
        {
            MainID = nID;

            MainSetting = PBSettingsV3.LoginReward[MainID];

            if(MainSetting == null)
            {
                DebugEx.LogWarning("Error : 出現未知的登入獎勵總表 編號 <", MainID, ">");
                return;
            }

            //拿到連續表
            _subStruct = new SubLoginRewardStruct(MainSetting.SubId);

            //拿單日固定登入獎勵
            Json fixedJson = MainSetting.Attendance;
            // The Attendance, Fixed and Cost entries share one positional layout: element 0 is the
            // resource type, and element 2 is passed before element 1.
            _attendanceReward = PBResource.GetResoureItemFromPackage(((ResourceItemType)fixedJson[0].IntValue),fixedJson[2].IntValue,fixedJson[1].IntValue);

            //拿連續登入獎勵紅心
            Json reward = MainSetting.Fixed;
            _fixedReward = PBResource.GetResoureItemFromPackage((ResourceItemType)(int)reward[0], (int)reward[2], (int)reward[1]);

            //拿連續登入需要花紅玉
            Json costJson = MainSetting.Cost;
            _cost = PBResource.GetResoureItemFromPackage((ResourceItemType)(int)costJson[0], (int)costJson[2], (int)costJson[1]);
        }
    }

    /// <summary>
    /// Resolves one login reward sub table row into a reward item per day. If the row is missing,
    /// it logs a warning and AllRewardList stays null.
    /// </summary>
    public class SubLoginRewardStruct
    {
        public int SubID { get; private set; }
        /// <summary>
        /// 登入子表中有關中id的資料
        /// </summary>
        public LoginRewardTable.SubTable.Row SubSetting { get; protected set; }

        /// <summary>
        /// 建構子
        /// </summary>
        public SubLoginRewardStruct(int nID)
        {
            SubID = nID;

            SubSetting = PBSettingsV3.LoginReward.Sub[SubID];

            if(SubSetting == null)
            {
                DebugEx.LogWarning("Error : 出現未知的登入獎勵子表 編號 <", SubID, ">");
                return;
            }

            _allRewardList = new List<IResourceItem>();

            // Builds one item for each day from 1 to 28, so day n sits at AllRewardList[n - 1];
            // day 1 is index 0.
            for (int i = 1; i <= 28; ++i)
            {
                Json reward = (SubSetting.GetDayReward(i));
                IResourceItem resourceItem = PBResource.GetResoureItemFromPackage((ResourceItemType)(int)reward[0], (int)reward[2], (int)reward[1]);
                _allRewardList.Add(resourceItem);
            }
        }

        List<IResourceItem> _allRewardList;
        public List<IResourceItem> AllRewardList
        {
            get { return _allRewardList; }
        }

    }

}
