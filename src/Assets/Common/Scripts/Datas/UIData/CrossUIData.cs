/*
 * Holds the ladder screen's state. SetCount installs a one-second TimerEx tick that counts down
 * CrossCount (only during FIGHTING), StepCount, CloseCrossTime, UserUpdateTime, RankCount and
 * ReportCount. When a counter expires, the tick re-requests ladder data through CrossController,
 * marks every rank type as stale and dispatches CROSS_MAIN_UPDATE, or dispatches that event once
 * for reports. Rank lists and per-type user entries are cached by CrossRankUpdateType, with a
 * per-type flag that UpdateLadderFlag clears after a fetch and the RankCount expiry sets again.
 * Pausing stops the tick; restoring requests fresh data and starts it again.
 */
using Common.Data;
using Common.Settings;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 天梯UI資料
    /// </summary>
    public class CrossUIData : BaseUIData
    {
        /// <summary>
        /// 跨服天梯属性
        /// </summary>
        public LongPollingDataEvent CrossLPEvent { get; private set; }
        /// <summary>
        /// 跨服天梯属性
        /// </summary>
        public CrossDataEvent CrossEvent { get; private set; }

        /// <summary>
        /// 各類型排行榜
        /// </summary>
        private Dictionary<CrossRankUpdateType, List<CrossInfoData>> _rankLists;

        /// <summary>
        /// 各類型排行榜的玩家資料
        /// </summary>
        private Dictionary<CrossRankUpdateType, CrossInfoData> _rankUserInfo;

        /// <summary>
        /// 跨服目標資料
        /// </summary>
        public CrossTargetInfo CrossTarget;

        /// <summary>
        /// 排行榜攻防資料
        /// </summary>
        public CrossAtkDefData CrossRankAtkDefInfo;

        /// <summary>
        /// 主畫面排行榜
        /// </summary>
        public List<CrossSimpleRankData> CrossMainRankLists;

        /// <summary>
        /// 玩家排行榜
        /// </summary>
        public List<CrossInfoData> CrossUserRankLists;

        /// <summary>
        /// 總排行榜
        /// </summary>
        public List<CrossInfoData> CrossTotalRankLists;

        public CrossUIData()
        {
            // The screen starts in NORMAL mode, with report refresh not yet done and no step
            // request pending.
            NowUIType = CrossUIType.NORMAL;
            UserInfo = new CrossInfoData();
            CrossTarget = new CrossTargetInfo();
            CrossRankAtkDefInfo = new CrossAtkDefData();
            _rankLists = new Dictionary<CrossRankUpdateType, List<CrossInfoData>>();
            _rankUserInfo = new Dictionary<CrossRankUpdateType, CrossInfoData>();
            _recordTeamList = new List<CrossRecordTeamData>();
            CountFlag = true;
            ReportUpdate = false;
            StepFlag = false;
            AfterBattleUpdate = new ServerUpdateData();
            AfterBattleUpdate.Tag = false;
            ReportInfo = new CrossReportInfo();
            FinalReward = new CrossFinalReward();
            CrossLPEvent = new LongPollingDataEvent();
            CrossEvent = new CrossDataEvent();
            // CrossUserRankLists and CrossTotalRankLists are not created here and stay null until
            // assigned.
            CrossMainRankLists = new List<CrossSimpleRankData>();
        }

        /// <summary>
        /// 現在UI模式
        /// </summary>
        public CrossUIType NowUIType
        {
            get;
            set;
        }

        /// <summary>
        /// 更新時間
        /// </summary>
        public int UserUpdateTime { get; set; }

        /// <summary>
        /// 取得
        /// </summary>
        public bool UserInfoFlag
        {
            get
            {
                // This is true once the user-info countdown is zero or below, meaning the user
                // info should be fetched again; the tick never lowers it past 0.
                if (UserUpdateTime <= 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 天梯階段
        /// </summary>
        private CrossStep _step;
        public CrossStep Step
        {
            get
            {
                return _step;
            }
            set
            {
                // The main fight report is marked only on the change into REWARDS; setting REWARDS
                // again while already in REWARDS does nothing extra.
                if (_step != CrossStep.REWARDS && value == CrossStep.REWARDS)
                {
                    PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.Fight, true);
                }
                _step = value;
            }
        }

        /// <summary>
        /// 結算倒數
        /// </summary>
        public int StepCount { get; set; }

        /// <summary>
        /// 跨服階段要求旗幟
        /// </summary>
        public bool StepFlag { get; set; }

        /// <summary>
        /// 跨服次數
        /// </summary>
        public int CrossCount { get; set; }

        /// <summary>
        /// 跨服基本資料
        /// </summary>
        public CrossInfoData UserInfo { get; set; }

        /// <summary>
        /// 當天跨服結束時間
        /// </summary>
        public int CloseCrossTime { get; set; }

        /// <summary>
        /// 用來紀錄跨服時程倒數
        /// </summary>
        public bool CountFlag { get; set; }

        /// <summary>
        /// 排行榜倒數紀錄
        /// </summary>
        public int RankCount { set; get; }

        /// <summary>
        /// 紀錄戰鬥開始與結束後訊息
        /// </summary>
        public ServerUpdateData AfterBattleUpdate { get; set; }

        /// <summary>
        /// 戰報更新倒數
        /// </summary>
        public int ReportCount { get; set; }

        /// <summary>
        /// 戰報是否已更新
        /// </summary>
        public bool ReportUpdate { get; set; }
        /// <summary>
        /// 跨服戰報清單
        /// </summary>
        public CrossReportInfo ReportInfo { get; set; }

        /// <summary>
        /// 結算階段獎勵
        /// </summary>
        public CrossFinalReward FinalReward { get; set; }

        /// <summary>
        /// 計時器設定
        /// </summary>
        public void SetCount()
        {
            if (CountFlag)
            {
                // CountFlag goes false once the timer runs and back to true when the app pauses.
                CountFlag = false;
            }
            // Any tick already registered for this object is removed first, so calling SetCount
            // again replaces the countdown instead of adding a second one.
            ClearTimer();
            TimerEx.OnTimer(this, 1F, (x) =>
            {
                // CrossCount goes down only while the step is FIGHTING and stops at 0.
                if (Step == CrossStep.FIGHTING && CrossCount > 0)
                {
                    CrossCount--;
                }
                if (StepCount > 0)
                {
                    StepCount--;
                }
                else
                {
                    // After StepCount reaches 0 it is rearmed to 10000 seconds, so the request is
                    // not repeated every second. Starting from StepCount 2, the ticks give 1, then
                    // 0, and the third tick rearms and requests.
                    StepCount = 10000;
                    if (!StepFlag && StepCount != -1)
                    {                        
                        // StepFlag allows a single step request until other code sets it back to
                        // false.
                        StepFlag = true;
                        CrossController.RequestCross();
                    }
                }

                if (CloseCrossTime > 0)
                {
                    CloseCrossTime--;
                }
                else
                {
                    // The close time is rearmed the same way, but its request has no flag guard
                    // and fires on each expiry.
                    CloseCrossTime = 10000;
                    CrossController.RequestCross();
                }

                if (UserUpdateTime > 0)
                {
                    // UserUpdateTime only counts down to 0; UserInfoFlag reads the result, and the
                    // tick itself takes no action.
                    UserUpdateTime--;
                }

                if (RankCount > 0)
                {
                    RankCount--;
                }
                else
                {
                    // On rank expiry the countdown is rearmed, every rank type is marked stale,
                    // and the main screen is told to refresh.
                    RankCount = 10000;
                    RenewAllLadderFlag();
                    CrossEvent.DispatchCallback(CrossDataType.CROSS_MAIN_UPDATE);
                }

                if (ReportCount > 0)
                {
                    ReportCount--;
                }
                else
                {
                    // On report expiry the event fires only once, because ReportUpdate stays true
                    // and ReportCount stays 0 until other code resets them.
                    if (!ReportUpdate)
                    {
                        ReportUpdate = true;
                        CrossEvent.DispatchCallback(CrossDataType.CROSS_MAIN_UPDATE);
                    }
                }
            });
        }

        /// <summary>
        /// 取消計時器
        /// </summary>
        public void ClearTimer()
        {
            TimerEx.RemoveTimer(this);
        }

        /// <summary>
        /// 程式進去暫停
        /// </summary>
        protected override void WhenAppPasue()
        {
            // Pausing stops every countdown, so time spent in the background is not counted here;
            // restore then re-requests server state.
            ClearTimer();
            CountFlag = true;
        }

        /// <summary>
        /// 程式恢復
        /// </summary>
        protected override void WhenAppRestore()
        {
            // Fresh server data is requested before the tick restarts, so the counters can be
            // refilled from the reply.
            CrossController.RequestCross();
            SetCount();
        }

        /// <summary>
        /// 更新天梯資料
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        public void UpdateLadderRankInfo(CrossRankUpdateType type, List<CrossInfoData> data)
        {
            if (!_rankLists.ContainsKey(type))
            {
                // The placeholder list is replaced on the next line; the cache keeps a reference
                // to the caller's list, not a copy.
                _rankLists.Add(type, new List<CrossInfoData>());
            }

            _rankLists[type] = data;
        }

        /// <summary>
        /// 更新玩家資料
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        public void UpdateUserRankInfo(CrossRankUpdateType type, CrossInfoData data)
        {
            if (!_rankUserInfo.ContainsKey(type))
            {
                _rankUserInfo.Add(type, new CrossInfoData());
            }
            // As with rank lists, the caller's object is stored directly, replacing any earlier
            // entry for the type.
            _rankUserInfo[type] = data;
        }

        /// <summary>
        /// 紀錄取回排行榜更新旗標
        /// </summary>
        private Dictionary<CrossRankUpdateType, bool> _rankUpdateFlag;
        private Dictionary<CrossRankUpdateType, bool> RankUpdateFlag
        {
            get
            {
                if (_rankUpdateFlag == null)
                {
                    // The flags are created lazily with MAIN, USER and TOTAL all true, so each
                    // type reports that it needs a fetch the first time it is checked.
                    _rankUpdateFlag = new Dictionary<CrossRankUpdateType, bool>();
                    _rankUpdateFlag[CrossRankUpdateType.MAIN] = true;
                    _rankUpdateFlag[CrossRankUpdateType.USER] = true;
                    _rankUpdateFlag[CrossRankUpdateType.TOTAL] = true;
                }
                return _rankUpdateFlag;
            }
        }

        /// <summary>
        /// 區分個別類型更新
        /// </summary>
        /// <param name="type"></param>
        public bool RankTypeUpdate(CrossRankUpdateType type)
        {
            // A type other than the three seeded keys throws KeyNotFoundException.
            return RankUpdateFlag[type];
        }

        /// <summary>
        /// 一次更新排行版1分鐘
        /// </summary>
        private void RenewAllLadderFlag()
        {
            int count = RankUpdateFlag.Count;
            CrossRankUpdateType type;
            for (int i = 0; i < count; i++)
            {
                // Keys are visited by index with ElementAt, so the dictionary is not enumerated
                // while its values are written.
                type = RankUpdateFlag.Keys.ElementAt(i);
                RankUpdateFlag[type] = true;
            }
        }

        /// <summary>
        /// 儲存每個類型更新時間
        /// </summary>
        /// <param name="type"></param>
        public void UpdateLadderFlag(CrossRankUpdateType type)
        {
            // Types without a flag are ignored; a fetched type stays false until the next
            // RankCount expiry marks all types true again.
            if (RankUpdateFlag.ContainsKey(type))
            {
                RankUpdateFlag[type] = false;
            }
        }

        /// <summary>
        /// 取得指定類型排行榜
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<CrossInfoData> GetRankInfo(CrossRankUpdateType type)
        {
            // This returns null for a type that has never been updated, so callers must check for
            // null.
            if (_rankLists.ContainsKey(type))
            {
                return _rankLists[type];
            }
            return null;
        }

        /// <summary>
        /// 取得指定類型玩家資料
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public CrossInfoData GetUserRankInfo(CrossRankUpdateType type)
        {
            if (_rankUserInfo.ContainsKey(type))
            {
                return _rankUserInfo[type];
            }
            return null;
        }


        /// <summary>
        /// 跨服陣營資料
        /// </summary>
        private List<CrossRecordTeamData> _recordTeamList;

        /// <summary>
        /// 设置天梯指定记录伙伴队伍数据
        /// </summary>
        public void SetRecordTeamData(Json data)
        {
            _recordTeamList.Clear();
            // Exactly two team entries are read from indices 0 and 1 of the data, so the list
            // always holds two after a successful call, and GetRecordTeamData takes 0 or 1.
            for (int i = 0; i < 2; i++)
            {
                CrossRecordTeamData tempRecordTeamData = new CrossRecordTeamData();
                tempRecordTeamData.SetData(data[i]);
                _recordTeamList.Add(tempRecordTeamData);
            }
        }

        /// <summary>
        /// 获取天梯指定记录伙伴队伍数据
        /// </summary>
        public CrossRecordTeamData GetRecordTeamData(int index)
        {
            return _recordTeamList[index];
        }

        public Json ReportIdList
        {
            get
            {
                // This returns null when there are no reports. Otherwise it returns a two-element
                // JSON array, with in-progress (ING) report ids at [0] and all others at [1]; for
                // reports A (ING), B and C, the result is [[A],[B,C]].
                Json json = null;
                if (ReportInfo.ReportLists.Count > 0)
                {
                    json = new Json();
                    json.IsArray = true;
                    List<string> arrViewd = new List<string>();
                    List<string> arrNormal = new List<string>();
                    foreach (var report in ReportInfo.ReportLists)
                    {
                        if (report.BattleResult == CrossRpStatus.ING)
                        {
                            arrViewd.Add(report.ReportID);
                        }
                        else
                        {
                            arrNormal.Add(report.ReportID);
                        }
                    }

                    json[0] = arrViewd;
                    json[1] = arrNormal;
                }
                return json;
            }
        }

        /// <summary>
        /// 现阶段渠道Key
        /// </summary>
        public string Channel { get; set; }
    }
}
