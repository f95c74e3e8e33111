/*
 * Holds map-screen state: world and island indexes, server map, world, island and resource data,
 * guide-mission info and the hot spring status. UpdateResFlag is raised at construction, on clear,
 * when the app restores and when a time-stamp update falls in hour 0. SetHotSpringData stores the
 * status and starts a countdown. When the countdown ends, this object's timers are removed and
 * fresh hot spring info is requested.
 */
using System;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class MapUIData : BaseUIData
    {
        public ValueObserver<bool> _hotSpring = new ValueObserver<bool>(false);
        private ITimer _hotSpringTimer;

        public MapUIData()
        {
            WorldIndex = 1;
            UpdataMapFlag = true;
            UpdateResFlag = true;
            ShowGuideMission = true;
            FirstSetFlag = false;
            IslandData = new Json();
            WorldData = new Json();
            // Registers updateFlagInfo for time-stamp updates, with this object passed as the
            // listener owner.
            AllBuildStatus.TimeStampInfo.AddListener(this, updateFlagInfo);
        }

        public ITimer HotSpringTimer
        {
            get { return _hotSpringTimer; }
        }

        public float _HotSpringTime { get; set; }

        public ValueObserver<bool> HotSpring
        {
            get { return _hotSpring; }
        }

        public int WorldIndex { get; set; }
        public int IslandIndex { get; set; }

        public override void clear()
        {
            UpdateResFlag = true;
            TimerEx.RemoveTimer(this);
        }

        /// <summary>
        /// 開新的天, 要能強制更新
        /// </summary>
        private void updateFlagInfo(DateTime obj)
        {
            if (obj.Hour == 0)
                UpdateResFlag = true;
        }

        protected override void WhenAppRestore()
        {
            UpdateResFlag = true;
        }

        public bool UpdataMapFlag { get; set; }
        public Json MapData { get; set; }
        public Json WorldData { get; set; }
        public Json IslandData { get; set; }

        /// <summary>
        /// 是否要更新
        /// </summary>
        public bool UpdateResFlag { get; set; }

        public Json ResData { get; set; }

        public JigsawDegree Degree { get; set; }
        

        /// <summary>
        /// 此難度島嶼评分
        /// </summary>
        public int IslandPoint { get; set; }

        /// <summary>
        /// 跳过世界地图，直接进入岛屿地图后的标记，为true时载入地图后关闭世界地图CacheView并设置为false
        /// </summary>
        public bool FirstSetFlag { get; set; }

        /// <summary>
        /// 是否要顯示小紅點
        /// </summary>
        public bool CanReceiveRes
        {
            get
            {
                // No resource data means no red dot. Otherwise field "g" is read as an int, and
                // any nonzero value means true.
                if (ResData == null)
                    return false;
                return Convert.ToBoolean((int)ResData["g"]);
            }
        }

        public bool ShowMistStory { get; set; }

        public bool ShowGuideMission { get; set; }

        public int GuideMissionId { get; set; }

        /// <summary>
        /// Returns 0 when GuideMissionId has no row in GuideTask, and AchieveInfo turns that 0 into
        /// null.
        /// </summary>
        public int GuideMissionAchieveId
        {
            get
            {
                return global::Common.Settings.PBSettingsV3.GuideTask.ContainsRow(GuideMissionId) ? global::Common.Settings.PBSettingsV3.GuideTask[GuideMissionId].Achieve : 0;
            }
        }

        public AchieveBase AchieveInfo
        {
            // Takes the first entry returned for the achieve id.
            get { return GuideMissionAchieveId == 0 ? null : AchieveManager.GetAchieveInfo(GuideMissionAchieveId)[0]; }
        }

        /// <summary>
        /// datas[0] is the new status and datas[1] is the time passed to CeilDiff. The City report
        /// is raised only on a change from false to true, which is why the old value is read before
        /// it is overwritten. The countdown writes the remaining seconds to _HotSpringTime every
        /// second.
        /// </summary>
        public void SetHotSpringData(Json datas)
        {
            bool HotSpringOld = _hotSpring.Value;
            bool HotSpringNew = datas[0].BoolValue;
            if (!HotSpringOld)
            {
                if (HotSpringNew)
                {
                    global::Common.Data.PBDatas.UpdateData.SetMainReportByUpdate(global::Common.Data.ReportInfoType.City, true);
                }
            }
            _hotSpring.Value = datas[0].BoolValue;
            _HotSpringTime = TimerEx.CeilDiff(datas[1].DoubleValue);
            _hotSpringTimer = TimerEx.Countdown(_HotSpringTime).On1Second(x =>
            {
                _HotSpringTime = x;
            }).OnCompleted(HotSpringCompleted).Start(0f);
        }

        /// <summary>
        /// Runs when the countdown ends. It removes the timers for this object before new hot
        /// spring info is requested.
        /// </summary>
        public void HotSpringCompleted(float time)
        {
            TimerEx.RemoveTimer(this);
            CoroutineV2.StartCoroutine(HotSpringPanel.GetHotSpringInfo());
        }

        public void ClearTimer()
        {
            TimerEx.RemoveTimer(this);
        }

        /// <summary>
        /// Returns false for any map with no entry in MapData.
        /// </summary>
        public bool HasNeweEvent(int mapId)
        {
            return MapData.ContainsKey(mapId) && (bool)MapData[mapId];
        }
    }
}
