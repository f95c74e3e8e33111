/*
 * Keeps locally raised update state that drives the exclamation notices of the main systems.
 * UpdateFlag turns each value of a Json object into an UpdateType and sets flags on the map UI
 * data. SetMainReportByUpdate stores one bool per main system and raises ReportInfoEvent so
 * listeners can react. InitialReporForMainSystem recomputes the main flags from current UI and
 * user data through AnyReportFromMainSystem, whose City and Fight checks read the unlock-gated
 * properties below. The lock helpers map systems to their unlock buttons and to configured unlock
 * levels.
 */
using Assets.Alliance.Scripts;
using Assets.Common.Scripts;
using Assets.Common.Scripts.Datas.UIData;
using Common.Event;
using Common.Settings;
using System;
using System.Collections.Generic;

namespace Common.Data {
    ///
    /// 與Server派送的U不相關
    /// 本地派送的更新資料
    ///
    public class UpdateData : IGameDatas {
        /// <summary>
        /// Created once per instance. Clear removes its listeners but keeps the same event object,
        /// so the ReportInfoEvent reference stays usable after Clear.
        /// </summary>
        private ReportEvent _reportInfoEvent = new ReportEvent();

        public UpdateData() {

        }

        public ReportEvent ReportInfoEvent {
            get {
                return _reportInfoEvent;
            }
        }

        public void Clear() {
            _reportInfoEvent.RemoveAllCallbacks();
        }

        /// <summary>
        /// Only the values of the Json object matter and the keys are ignored. Each value is cast
        /// to int and then to UpdateType, so two keys holding the same number run update twice with
        /// that type. Types with no case in update do nothing.
        /// </summary>
        public void UpdateFlag(Json data) {
            foreach(KeyValuePair<string, Json> kvp in data) {
                int jType = (int)kvp.Value;
                update((UpdateType)jType);
            }
        }
        /// <summary>
        /// Both handled cases only set a flag on the MapUIData stored under SID.MapController. The
        /// cast assumes that slot holds a MapUIData.
        /// </summary>
        private void update(UpdateType type) {
            switch(type) {
                case UpdateType.MAP: {
                        MapUIData mapUI = (MapUIData)PBDatas.UIDatas.UI(SID.MapController);
                        mapUI.UpdataMapFlag = true;
                    }
                    break;

                    //新章節開始
                case UpdateType.OPEN_MIST: {
                        MapUIData mapUI = (MapUIData)PBDatas.UIDatas.UI(SID.MapController);
                        mapUI.ShowMistStory = true;
                    }
                    break;
            }
        }


        #region Main System
        //--主介面的訊息
        public bool MainEditTeamOn { get; private set; }
        public bool MainCardPackOn { get; private set; }
        public bool MainCityOn { get; private set; }
        public bool MainFightOn { get; private set; }
        public bool MainAllianceOn { get; private set; }


        /// <summary>
        /// Stores the flag for the five handled types, then dispatches the type on ReportInfoEvent
        /// and logs it. Any other type stores nothing but is still dispatched, and an unchanged
        /// flag is dispatched as well, so a dispatch does not mean a stored flag changed.
        /// </summary>
        public void SetMainReportByUpdate(ReportInfoType type, bool flag) {
            switch(type) {
                case ReportInfoType.EditTeam:
                    MainEditTeamOn = flag;
                    break;
                case ReportInfoType.CardPack:
                    MainCardPackOn = flag;
                    break;
                case ReportInfoType.City:
                    MainCityOn = flag;
                    break;
                case ReportInfoType.Fight:
                    MainFightOn = flag;
                    break;
                case ReportInfoType.Alliance:
                    MainAllianceOn = flag;
                    break;
            }

            ReportInfoEvent.DispatchCallback(type);
            DebugEx.Log("設定目前的Report:",type, "  flag:",flag);
        }


        /// <summary>
        /// 自行搜索，總檢查是否有冒出驚嘆號的東西
        /// 一多半條件是等server的資料，可能server會先發其他東西讓客戶端先換畫面
        /// 所以客戶補一個基礎的通知
        /// </summary>
        public void InitialReporForMainSystem() {
            // Casts the integers 1 to 5 to ReportInfoType and recomputes each one, so
            // ReportInfoEvent fires five times. A main type outside that range is never
            // initialised here.
            for(int i = 1; i <= 5; i++) {
                var report = (ReportInfoType)i;
                SetMainReportByUpdate(report, AnyReportFromMainSystem(report));
            }
        }

        /// <summary>
        /// EditTeam and CardPack always give false here, so their flags are only set to true by
        /// other callers of SetMainReportByUpdate. The other cases stop at the first check that is
        /// true, in the order written, and unknown types give false.
        /// </summary>
        private bool AnyReportFromMainSystem(ReportInfoType type) {
            switch(type) {
                //要自行搜尋
                case ReportInfoType.EditTeam:
                    return false;
                case ReportInfoType.CardPack:
                    //來源是Server，他會自己呼叫element上的訊息
                    return false;
                // Returns true on the first of five conditions that holds. Each later UI data slot
                // is read only when the earlier checks were false.
                case ReportInfoType.City: {
                        var mapUI = (MapUIData)PBDatas.UIDatas.UI(SID.MapController);

                        //--最優先顯示溫泉驚嘆號
                        if(mapUI.HotSpring.Value)
                            return true;

                        //--收穫還沒收就先冒驚嘆號
                        if(mapUI.CanReceiveRes)
                            return true;

                        //--還有Mission的話就冒
                        if(((TimelineUIData)PBDatas.UIDatas.UI(SID.TimelineController)).HasAnyReward)
                            return true;

                        //--直接判斷有npc需求的額度
                        if(OfficeFull)
                            return true;

                        //--FB的禮物還沒領件
                        var diplomacyUIData = (DiplomacyUIData)PBDatas.UIDatas.UI(SID.DiplomacyController);
                        if(diplomacyUIData.FBFriend.CanReceiveFBGift)
                            return true;

                        return false;
                    }
                // Repeats the CrossController checks and then the RobController checks of
                // AnyReportFromSubSystem in the same order. As a result, the main Fight flag is
                // true exactly when either sub-system would report.
                case ReportInfoType.Fight:
                    //--以鑰匙滿了為主
                    if(CrossKeyFull)
                        return true;

                    //--跨服獎勵報告
                    if(CrossReward)
                        return true;

                    //--跨服報告
                    if(CrossReport)
                        return true;

                    //--能量滿了
                    if(RobEnergy)
                        return true;

                    //--搶奪報告
                    if(RobReport)
                        return true;

                    return false;
                case ReportInfoType.Alliance:
                    // True when the alliance invite page lists at least one entry.
                    if (AllianceConfig.ThisUIData.InvitePageData.ListLength > 0)
                        return true;
                    return false;
                default: return false;
            }

        }

        /// <summary>
        /// Per-sub-system form of the Fight checks. Any SID other than the two cases returns false.
        /// </summary>
        public bool AnyReportFromSubSystem(SID sid) {
            switch(sid) {
                case SID.CrossController: {
                        //--以鑰匙滿了為主
                        if(CrossKeyFull)
                            return true;

                        //--跨服獎勵報告
                        if(CrossReward)
                            return true;

                        //--跨服報告
                        if(CrossReport)
                            return true;

                        return false;
                    }
                case SID.RobController: {
                        //--能量滿了
                        if(RobEnergy)
                            return true;

                        //--搶奪報告
                        if(RobReport)
                            return true;

                        return false;
                    }
                default:
                    return false;
            }
        }


        //--跨服鑰匙滿了
        private bool CrossKeyFull {
            get {
                // Every Cross and Rob property first requires its map button to be unlocked, so a
                // locked system never reports, whatever its data holds.
                if(!MapCrossBtn.UnLockYet)
                    return false;
                // Uses >= so a count above the maximum still counts as full: 5 of 5 and 6 of 5
                // both give true.
                return PBDatas.UserData.CrossKey >= PBDatas.UserData.CrossKeyMax;
            }
        }

        //--跨服是否有獎勵可以CrossReward
        private bool CrossReward {
            // Reports a reward only while the cross UI data's Step equals CrossStep.REWARDS. Any
            // other step gives false.
            get {
                if(!MapCrossBtn.UnLockYet)
                    return false;

                //--以判斷的方式去做
                return ((CrossUIData)PBDatas.UIDatas.UI(SID.CrossController)).Step == CrossStep.REWARDS;
            }
        }

        //--跨服報告是否有未閱讀過的
        private bool CrossReport {
            get {
                if(!MapCrossBtn.UnLockYet)
                    return false;

                // Reads the flag through CrossController.ThisUIData rather than through the
                // PBDatas lookup used by CrossReward.
                return CrossController.ThisUIData.ReportInfo.NewReport;
            }
        }

        //--搶奪能量滿了
        private bool RobEnergy {
            get {
                if(!MapRobBtn.UnLockYet)
                    return false;
                // Same >= rule as CrossKeyFull, applied to rob points.
                return PBDatas.UserData.RobPoint >= PBDatas.UserData.RobPointMax;
            }
        }

        //--搶奪是否有獎勵可以收，或是有被攻擊
        private bool RobReport {
            get {
                if(!MapRobBtn.UnLockYet)
                    return false;
                var controller = (RobUIData)PBDatas.UIDatas.UI(SID.RobController);
                return controller.HasNewReport;
            }
        }


        /// <summary>
        /// Public, and also used by the City check. Internal reaching its maximum is tested before
        /// the per-office point check.
        /// </summary>
        public bool OfficeFull {
            get {
                if(!OfficeBtn.UnLockYet)
                    return false;

                //--最優先檢查額度
                if(PBDatas.UserData.Internal >= PBDatas.UserData.InternalMax)
                    return true;

                //--只要有一個辦公室點數額度快滿了就回傳
                return PBDatas.UserData.IsAnyOfficePointFull;
            }
        }

        /// <summary>
        /// When the unlock level from GetLockLevel equals 9999, returns string entry 16053 as is.
        /// Otherwise it combines entry 16017 with the level, so level 20 gives entry 16017's text
        /// joined with 20.
        /// </summary>
        public string GetLockTitle(LockSystemType lockType) {
            var level = GetLockLevel(lockType);
            if(level == 9999)
                return PBSettingsV3.String[16053].Msg;
            else
                return StringExtension.ExCombineString(PBSettingsV3.String[16017].Msg, level);
        }
        /// <summary>
        /// Indexes LevelUnlock by the enum's int value, so LockSystemType.Rob reads entry 6.
        /// </summary>
        public int GetLockLevel(LockSystemType lockType) {
            return PBSettingsV3.Level.LevelUnlock[(int)lockType].Level;
        }

        //--檢查系統的開關
        public bool CheckingSystemUnlockYet(SID goSid) {
            // Maps controller SIDs to the UnLockYet of their buttons. Any SID not listed counts as
            // unlocked.
            switch(goSid) {
                case SID.CitadelController:
                    return CitadelBtn.UnLockYet;
                case SID.CrossController:
                    return MapCrossBtn.UnLockYet;
                case SID.PalaceMenuController:
                    return PalaceMenuBtn.UnLockYet;
                case SID.GrantController:
                    return GrantBtn.UnLockYet;
                case SID.TechnologyController:
                    return TechnologyBtn.UnLockYet;
                case SID.EvolutionController:
                    return EvolutionBtn.UnLockYet;
                case SID.FightMenuController:
                    return FightBtn.UnLockYet;
                case SID.CityController:
                    return CityBtn.UnLockYet;
                case SID.OfficeController:
                    return OfficeBtn.UnLockYet;
                case SID.RobController:
                    return MapRobBtn.UnLockYet;
                case SID.AllianceController:
                    return AllianceBtn.UnLockYet;
                default:
                    return true;
            }
        }


        /// <summary>
        /// GetLockLevel uses these values directly as indexes into LevelUnlock, so renumbering them
        /// changes which unlock level is read.
        /// </summary>
        public enum LockSystemType {
            City = 1,
            Office = 2,
            UnlimitTower = 3,
            Sea = 4,
            Citadel = 5,

            Rob = 6,
            Cross = 7,
            Alliance = 8,

            PalaceMenu = 9,
            Grant = 10,
            Tec = 11,
            Evolution = 12,
            Fight = 13,
        }

        #endregion
    }
}
