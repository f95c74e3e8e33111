/*
 * Tracks why the main page button should shine, as a list of distinct MainMenuBtnShineType causes.
 * Daily task flag updates and completed achievements add causes through OnShine, which dispatches
 * SHINE on Event. A STOP_SHINE dispatched on the same Event removes a cause. Losing the server
 * connection empties all causes, and while offline no cause is added or removed.
 */
using System.Collections.Generic;

using Assets.Common.Scripts.Datas.UIData;

using Engine;
using Engine.Stage;
using Engine.Net;

using Common.Settings;
using Common.Players;
using Common.Resource;
using Common.Event;
using Common.MaterialItem;


namespace Common.Data
{
    public class MainMenuData : IGameDatas
    {
        private bool _showDailyTaskShine;
        private int _shineCount;
        private MainPageButtonEvent _event = new MainPageButtonEvent();

        /// <summary> 導致主頁按鈕閃爍的原因 </summary>
        private List<MainMenuBtnShineType> _shineCause = new List<MainMenuBtnShineType>();

        public MainMenuData()
        {
            // PBDatas.DailyTaskData and AchieveData must already exist when this is built, because
            // their events are subscribed here.
            PBDatas.DailyTaskData.DailyInfoEvent.AddCallback(GameDatas.DailyTaskEvenType.Update_Flag, OnUpdateDailyTask);
            PBDatas.AchieveData.Event.AddCallback(AchieveEventType.COMPLETE, OnCompleteAchieve);
            this.Event.AddCallback(MainMenuEventType.STOP_SHINE, OnStopShine);
        }

        #region Public
        /// <summary>
        /// True while at least one cause remains.
        /// </summary>
        public bool MainPageBtnShine
        {
            get { return _shineCause.Count > 0; }
        }

        public MainPageButtonEvent Event
        {
            get { return _event; }
        }

        #endregion

        #region Private
        ~MainMenuData()
        {
            PBDatas.DailyTaskData.DailyInfoEvent.RemoveCallback(GameDatas.DailyTaskEvenType.Update_Flag, OnUpdateDailyTask);
            PBDatas.AchieveData.Event.RemoveCallback(AchieveEventType.COMPLETE, OnCompleteAchieve);
            this.Event.RemoveCallback(MainMenuEventType.STOP_SHINE, OnStopShine);
        }

        public void Clear()
        {
            // The achievement callback lives on AchieveData's event, not on _event, so it survives
            // this reset and is not added again.
            _shineCount = 0;
            _shineCause.Clear();
            // Removes every callback on _event, then adds back the STOP_SHINE handler added in the
            // constructor, and the daily task handler that DailyTaskData.Clear, run just before,
            // removed. _shineCause is emptied.
            _event.RemoveAllCallbacks();
            this.Event.AddCallback(MainMenuEventType.STOP_SHINE, OnStopShine);
            PBDatas.DailyTaskData.DailyInfoEvent.AddCallback(GameDatas.DailyTaskEvenType.Update_Flag, OnUpdateDailyTask);
        }

        private void OnShine(MainMenuBtnShineType type)
        {
            if (IsConnectToServer() == false)
                return;

            // Each cause is stored once. A repeated cause neither grows the list nor dispatches
            // SHINE again.
            if (_shineCause.Contains(type) == true)
                return;

            _shineCause.Add(type);
            // The second SHINE argument is false when the map controller is the current sub UI and
            // true otherwise.
            this.Event.DispatchCallback(MainMenuEventType.SHINE, type, PBStage.SubUISID == SID.MapController ? false : true);
        }

        private void OnStopShine(object[] param)
        {
            if (IsConnectToServer() == false)
                return;

            MainMenuBtnShineType type = (MainMenuBtnShineType)param[0];

            // param[0] must be a MainMenuBtnShineType. A cause that is not present is ignored.
            if (_shineCause.Contains(type) == false)
                return;
            
            _shineCause.Remove(type);
        }

        /// <summary>
        /// Besides reporting the connection, this clears every cause when offline, which turns
        /// MainPageBtnShine false.
        /// </summary>
        private bool IsConnectToServer()
        {
            if (NetManager.IsConnectToServer() == false)
            {
                _shineCause.Clear();
                return false;
            }
            return true;
        }

        private void OnCompleteAchieve(object[] param)
        {
            //新手任務圖騰閃爍
            var UI = (MapUIData)PBDatas.UIDatas.UI(SID.MapController);
            var GuideId = UI.GuideMissionAchieveId;
            bool flag = PBDatas.AchieveData.GetAchieveStatus(GuideId, 0);
            // Only completion of the guide mission achievement matters, and only once its status
            // is set. It shines unless the guide mission is shown and both the map controller sub
            // UI and the main menu scene are active.
            if ((int)param[0] == GuideId)
            {
                if (flag)
                {
                    if (UI.ShowGuideMission == false || PBStage.SubUISID != SID.MapController || StageManager.GetNowSceneSID != SID.MainMenuController)
                    {
                        OnShine(MainMenuBtnShineType.GUIDE_MISSION);
                    }
                }
            }
        }
        #endregion

        #region Daily Task & Achieve
        private void OnUpdateDailyTask(object[] param)
        {
            // Shines only while CavReceiveCount is positive. A count of zero does not remove an
            // existing shine.
            if (PBDatas.DailyTaskData.CavReceiveCount > 0)
                OnShine(MainMenuBtnShineType.DAILY_TASK);
        }
        #endregion
    }

    public class MainPageButtonEvent : BaseEvent<MainMenuEventType>
    {

    }
}
