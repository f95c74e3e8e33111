/*
 * Holds the timeline year-list state for the UI. SetData reads the server summary and starts a
 * countdown; when it expires, UpdateYearList becomes true. It also builds one TimelineYearData per
 * achieved year and per row of the Timeline settings table. Each year's event list is filled later
 * by SetYearData, and _updataeFlag tracks which years must be fetched again: SetData marks newly
 * seen years dirty, SetYearData clears the mark, and UpdateFlag sets it again. Century events from
 * the settings table sit in the same per-year lists as server events, and reward state is kept
 * both per year and in HasAnyReward.
 */
using Common.Data;
using static Common.Data.PBDatas;
using Common.Settings;
using Common.Settings.TablesV3;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Assets.Timeline;

namespace Assets.Common.Scripts.Datas.UIData {
    /// <summary>
    /// 年表：遊戲事件資料
    /// </summary>
    public class TimelineUIData : BaseUIData {
        /// <summary>
        /// Layout of the Time strings in the Timeline settings table: four-digit year, then
        /// two-digit month, day, hour, minute and second with no separators, parsed with the
        /// invariant culture.
        /// </summary>
        private const string DATE_FORMAT = "yyyyMMddHHmmss";
        /// <summary>
        /// Per-year dirty flags. True means the year's events must be requested again, and false
        /// means SetYearData has filled them; a year with no entry also counts as needing data in
        /// NeedUpdateYearData.
        /// </summary>
        private Dictionary<int, bool> _updataeFlag = new Dictionary<int, bool>();

        /** 立即更新標誌 */
        public bool UpdateYearList {
            // True once the SetData countdown finishes (OnRemoveTimeEvent zeroes _aliveTime) or
            // UpdateFlag reports a year not in _yearData; a lifetime of 0 or less from the server
            // makes it true at once.
            get { return _aliveTime <= 0; }
        }

        /// <summary>
        /// 有達成年份
        /// </summary>
        public List<int> Years { get; private set; }

        /// <summary>
        /// 已領獎勵的Events ID
        /// </summary>
        public List<int> RewardConfigIds { get; private set; }

        /// <summary>
        /// 年表進度
        /// </summary>
        public Dictionary<int, TimelineYearData> _yearData = new Dictionary<int, TimelineYearData>();
        /// <summary>
        /// 當下年份對應SETTINGS ID
        /// </summary>
        private Dictionary<int, int> _centuryData = new Dictionary<int, int>();
       
        /// <summary>
        /// Lifetime in seconds of the current year list, taken from element 1 of the SetData
        /// payload.
        /// </summary>
        private int _aliveTime;
        /// <summary>
        /// Countdown over _aliveTime; replaced on every SetData call and released when it
        /// completes.
        /// </summary>
        private ITimer _timer;

        /** 有任意一年的資料要更新 */
        public bool IsAnyUpdateFlag {
            get {
                // Counts years whose flag is still true; one such year is enough.
                int count = _updataeFlag.Where(c => {
                    bool b = true;
                    return c.Value == b;
                }).Count();

                return count > 0;
            }
        }

        /// <summary>
        /// SetData recounts it from the per-year reward flags, and UpdateFlag forces it to true
        /// when the server reports gold; nothing else here clears it.
        /// </summary>
        public bool HasAnyReward {
            get;
            set;
        }

        /// <summary>
        /// 設定年表基本資料
        /// </summary>
        /// <param name="data"></param>
        public void SetData(Json data) {
            // Payload as read here: [0] achieved years string, [1] lifetime in seconds, [2] reward
            // years string, [3] claimed settings ids string. Element 1 is read before the empty
            // check, so it must exist even when element 0 is empty.
            _aliveTime = (int)data[1];

            // Stops and drops the timer from an earlier call, so only one countdown drives
            // _aliveTime.
            if (_timer != null) {
                _timer.pause = true;
                _timer.Remove();
            }

            // When this countdown finishes, OnRemoveTimeEvent zeroes _aliveTime and UpdateYearList
            // turns true.
            _timer = TimerEx.Countdown(_aliveTime)
            .OnCompleted(OnRemoveTimeEvent)
            .Start();

            // With no achieved years, only Years is rebuilt from what _yearData already holds;
            // RewardConfigIds, century data and HasAnyReward keep their previous values.
            if ((string)data[0] == string.Empty) {
                Years = _yearData.Select(c => { return c.Key; }).OrderBy(obj => obj).ToList();
                return;
            }

            //歷史達成的年份
            List<int> archived = GetYearsIdFromServer(data[0]);
            //歷史已領過獎勵年分
            List<int> archivedReward = GetYearsIdFromServer(data[2]);
            //領主目前擁有年份
            int archivedLooCount = archived.Count;

            int year = 0;
            // Each achieved year is added once. A year seen for the first time is marked dirty,
            // and a year already in _updataeFlag keeps its current flag.
            for (int i = 0; i < archivedLooCount; i++) {
                year = archived[i];

                if (!_yearData.ContainsKey(year)) {
                    _yearData.Add(year, new TimelineYearData(year));
                }

                if (!_updataeFlag.ContainsKey(year)) {
                    _updataeFlag.Add(year, true);
                }

                // Years that are also in the reward list get their reward flag on; this loop never
                // switches it off.
                if (archivedReward.Contains(year)) {
                    _yearData[year].SetReward(true);
                }
            }

            // Element 3 holds Timeline settings ids. AnalysisCentury maps them to years, and the
            // list is kept for later SetYearData calls.
            RewardConfigIds = GetYearsIdFromServer(data[3]);
            AnalysisCentury(RewardConfigIds);
            // Sorted ascending; it includes achieved years and every year reached by a settings
            // row.
            Years = _yearData.Select(c => { return c.Key; }).OrderBy(obj => obj).ToList();

            // Counts over all years, including those added by earlier calls.
            int rewardCount = _yearData.Where(c => {
                bool b = true;
                return c.Value.HasReward == b;
            }).Count();
            HasAnyReward = rewardCount > 0;
        }

        private List<int> GetYearsIdFromServer(Json data) {
            // Null or empty Json gives an empty list; otherwise ExAnalyticsStringNum turns the
            // string into ints.
            if (data.ExIsNull() || (string)data == string.Empty) {
                return new List<int>();
            }

            return ((string)data).ExAnalyticsStringNum();
        }

        /// <summary>
        /// Countdown completion handler: detaches itself and clears _timer, so the next SetData has
        /// no old timer to stop.
        /// </summary>
        private void OnRemoveTimeEvent(float f) {
            if (_timer != null) {
                _aliveTime = 0;
                _timer.RemoveEvent(OnRemoveTimeEvent);
                _timer.Remove();
                _timer = null;
            }
        }

        /// <summary>
        /// 初步解析百年事件
        /// </summary>
        private void AnalysisCentury(List<int> rewardIds) {
            // Row 1's Time, cut back to midnight, is day one of the timeline, and every row is
            // placed by its whole-day distance from it.
            string start = PBSettingsV3.Timeline[1].Time;
            DateTime t = DateTime.ParseExact(start, DATE_FORMAT, CultureInfo.InvariantCulture);
            DateTime centuryStart = new DateTime(t.Year, t.Month, t.Day);

            int[] tableIds = PBSettingsV3.Timeline.Select(x => x.Id).ToArray();

            HashSet<int> clearedYears = new HashSet<int>();

            foreach (int id in tableIds) {
                DateTime dt = DateTime.ParseExact(PBSettingsV3.Timeline[id].Time, DATE_FORMAT, CultureInfo.InvariantCulture);
                // Whole days since the start plus one. A row on the start day is year 1; a row 2
                // days and 5 hours later is year 3.
                int year = (new TimeSpan(dt.Ticks - centuryStart.Ticks).Days) + 1;

                if (!_yearData.ContainsKey(year)) {
                    _yearData.Add(year, new TimelineYearData(year));
                }

                // Old century entries are cleared only the first time a year is met in this pass.
                // Several rows on the same year therefore all stay, and repeated SetData calls do
                // not stack copies.
                if (clearedYears.Add(year)) {
                    _yearData[year].EventItemInfo.RemoveAll(x => x.Type == TimelineEventType.Century);
                }

                _yearData[year].SetCenturyData(id, rewardIds);

                // Only the first row found for a year is kept; GetYearSettingsId and SetYearData
                // use this one id.
                if (!_centuryData.ContainsKey(year)) {
                    _centuryData.Add(year, id);
                }

                // A claimed row also turns on its year's reward flag.
                if (rewardIds.Contains(id)) {
                    _yearData[year].SetReward(true);
                }
            }
        }

        /// <summary>
        /// Returns 0 for a year with no settings row, and SetCenturyData treats 0 as no century
        /// event.
        /// </summary>
        public int GetYearSettingsId(int year) {
            if (_centuryData.ContainsKey(year)) {
                return _centuryData[year];
            }

            return 0;
        }

        /// <summary>
        /// 設定年表的年份事件資料
        /// </summary>
        /// <param name="year"></param>
        /// <param name="data"></param>
        public void SetYearData(int year, Json data) {
            if (!_yearData.ContainsKey(year)) {
                _yearData.Add(year, new TimelineYearData(year));
            }

            // Replaces the year's list with the server events, which also drops any century events
            // AnalysisCentury added.
            _yearData[year].SetEventData(data, year);

            // Re-adds only the first century row mapped to this year, using the claimed ids from
            // the last SetData.
            if (_centuryData.ContainsKey(year)) {
                _yearData[year].SetCenturyData(_centuryData[year], RewardConfigIds);
            }

            // The reward flag now follows the combined event list and overwrites whatever SetData
            // set.
            _yearData[year].ReCheckReward();
            // The year stays fresh until UpdateFlag marks it again.
            _updataeFlag[year] = false;
        }

        /// <summary>
        /// 需更新資料
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public bool NeedUpdateYearData(int year) {
            // Years never seen by SetData or UpdateFlag count as needing data.
            return !_updataeFlag.ContainsKey(year) || _updataeFlag[year];
        }

        /// <summary>
        /// 年表當天該有資料
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public TimelineYearData GetYearEventDetail(int year) {
            if (!_yearData.ContainsKey(year)) {
                // TimelineYearData is a class, so an unknown year returns null.
                return default(TimelineYearData);
            }
            return _yearData[year];
        }

        public void UpdateFlag(Json data) {
            // Payload: [0] year, [1] whether gold is available.
            int year = (int)data[0];

            // An unknown year zeroes _aliveTime, so UpdateYearList asks for the whole list again.
            if (!_yearData.ContainsKey(year)) {
                _aliveTime = 0;
            }

            // The indexer assignment adds the flag if the year is new.
            _updataeFlag[year] = true;

            bool isGetGold = (bool)data[1];

            // Only true changes reward state; false leaves HasAnyReward as it was.
            if (isGetGold) {
                HasAnyReward = true;
                DebugEx.Log("年表獎勵更新");
                PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.City, true);
            }
        }

        /// <summary>
        /// 年表年份單位資料
        /// </summary>
        public class TimelineYearData {
            /// <summary>
            /// Server and century events for one year; SetEventData replaces the whole list, and
            /// SetCenturyData appends to it.
            /// </summary>
            public List<TimelineEventItemInfo> EventItemInfo;
            public bool NeedUpdateFlag = true;
            private int _year;

            public TimelineYearData(int year) {
                _year = year;
                SetReward(false);
                EventItemInfo = new List<TimelineEventItemInfo>();
            }

            /// <summary>
            /// 百年事件有完成的獎勵需領取
            /// </summary>
            public bool HasReward {
                get;
                private set;
            }

            /// <summary>
            /// 依序號取得事件物件
            /// </summary>
            /// <param name="index"></param>
            /// <returns></returns>
            public TimelineEventItemInfo GetSingleInfo(int index) {
                // Index must be between 0 and EventItemInfo.Count - 1.
                return EventItemInfo[index];
            }

            public void ReCheckReward() {
                // True when at least one event in the list reports a reward.
                List<TimelineEventItemInfo> infos = EventItemInfo.Where(x => x.HasReward).ToList();
                SetReward(infos != null && infos.Count > 0);
            }

            public void SetReward(bool hasReward) {
                HasReward = hasReward;
            }

            public void SetCenturyData(int settingsId, List<int> rewardIds) {
                // 0 means the year has no settings row, so nothing is added.
                if (settingsId != 0) {
                    int showType = 0;
                    TimelineTable.Row timelineRow = PBSettingsV3.Timeline[settingsId];
                    string timeStr = timelineRow.Time;
                    DateTime centuryDt = DateTime.ParseExact(timeStr, DATE_FORMAT, CultureInfo.InvariantCulture);

                    if (timelineRow.ShowSeason) {
                        // Splits the hour into four 6-hour bands: 0-5 gives 1, 6-11 gives 2, 12-17
                        // gives 3, 18-23 gives 4. Without ShowSeason the type stays 0.
                        showType = (centuryDt.Hour / 6) + 1;
                    }

                    bool isGetGold = false;

                    if (rewardIds.Contains(settingsId)) {
                        isGetGold = true;
                    }
                    // The payload is a one-element Json array holding the settings id. The row's
                    // Gold is passed only when the id is among the claimed ids; otherwise 0 is
                    // passed.
                    EventItemInfo.Add(new TimelineEventItemInfo((int)TimelineEventType.Century, showType, Json.Parse(string.Concat("[", settingsId, "]")), isGetGold ? timelineRow.Gold : 0, _year));
                }
            }

            public void SetEventData(Json data, int year) {
                EventItemInfo.Clear();

                for (int i = 0; i < data.Count; i++) {
                    Json yearData = data[i];
                    // Arguments follow the order of the century call above: element 1 is the type,
                    // element 0 comes second, element 2 is the Json payload, and element 3 fills
                    // the slot where the century call passes gold.
                    TimelineEventItemInfo tjef = new TimelineEventItemInfo((int)yearData[1], (int)yearData[0], yearData[2], (int)yearData[3], year);
                    EventItemInfo.Add(tjef);
                }
            }

            /// <summary>
            /// 依類型取得年度事件
            /// </summary>
            /// <param name="type"></param>
            /// <returns></returns>
            public List<TimelineEventItemInfo> GetEventItemInfoByType(TimelineEventType type = TimelineEventType.NONE) {
                // NONE returns the live list itself; any other type returns a new filtered list.
                if (type == TimelineEventType.NONE) {
                    return EventItemInfo;
                }
                return EventItemInfo.Where(x => x.Type == type).ToList();
            }
        }
    }
}
