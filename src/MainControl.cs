/*
 * Acts as the persistent root controller: on Awake it survives scene loads, publishes itself as
 * Instance, and brings up engine services, network callbacks, tweening and analytics in one pass.
 * Three overlays (loading, resource loading, normal) are reference-counted through paired
 * Show/Hide calls, and the network layer drives the loading one. Connection errors and server push
 * payloads arrive through NetBaseEvent callbacks and are routed into PBDatas, ResourceManager and
 * message dialogs. Most coroutine methods send one RID request through NetManager, wait for it,
 * then store the result or show an error. LoadGameDatas chains many of them at startup, and
 * BackToLogin returns to the login scene and clears session state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;
using Engine;
using Engine.Message;
using Engine.Datas;
using Engine.Resource;
using Engine.Loader;
using Engine.TableV3;
using Engine.Net;
using Engine.Settings;
using Engine.Stage;
using Engine.IAP;
using Engine.GameDatas;
using Common.Resource;
using Common.MaterialItem;
using Common;
using Common.Audio;
using Common.Data;
using Common.Settings;
using HeavyDutyInspector;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Timeline;
using Common.GameDatas;

public class MainControl : MonoBehaviour
{
    [Comment("主要資源管理器", CommentType.Info)]
    public MainSourceManager MainSourceManager;
    [Comment("系統訊息框層級", CommentType.Info)]
    public GameObject SystemMsgLayer;
    [Comment("讀取遮罩", CommentType.Info)]
    public GameObject LoadingMask;
    [Comment("讀取資源遮罩", CommentType.Info)]
    public GameObject LoadingResMask;
    [Comment("一般半透明遮罩", CommentType.Info)]
    public GameObject NormalMask;
    [Comment("滿版讀取條遮罩", CommentType.Info)]
    public LoadingPage FullLoadingMask;
    [Comment("fps物件", CommentType.Info)]
    public GameObject FpsObj;
    [Comment("Google Analytics", CommentType.Info)]
    public GoogleAnalyticsV4 googleAnalytics;
    [Comment("開頭動畫串流播放器", CommentType.None)]
    public PBStreamVideoPlayer videoPlayer;

    /// <summary>
    /// Set in Awake; any later MainControl that awakes replaces it.
    /// </summary>
    public static MainControl Instance { get; private set; }
    /// <summary>
    /// Looks up the object tagged MainCanvas on every read instead of caching it, so it follows
    /// scene changes; Unity returns null when no such object exists.
    /// </summary>
    public static GameObject NowCanvas {
        get {
            return GameObject.FindGameObjectWithTag("MainCanvas");
        }
    }
    /// <summary>
    /// The live copy created under this object in Initial from the MainSourceManager template
    /// field; use this rather than the template.
    /// </summary>
    public MainSourceManager SourceManager { get; private set; }

    public bool IsConnect = true;       //測試網路重連使用

    /// <summary>
    /// Reference counts for the three overlays: each Show increments, each Hide decrements, and an
    /// overlay turns off only when its count reaches zero.
    /// </summary>
    private int _loadingMaskCount;
    private int _loadingResMaskCount;
    private int _normalMaskCount;

    void Awake()
    {
        // Keeps this controller, its overlays and its event subscriptions alive across scene
        // changes such as BackToLogin's switch to the login scene.
        DontDestroyOnLoad(gameObject);
        // Instance is assigned before Initial, so code run during initialization that reads
        // MainControl.Instance finds this object.
        Instance = this;
        Initial();
    }

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a disable-enable cycle never leaves a
        // duplicate handler.
        GlobalInputManager.OnWorldMouseUp += OnWorldMouseClicked;
    }
    void OnDisable()
    {
        GlobalInputManager.OnWorldMouseUp -= OnWorldMouseClicked;
    }
    void OnWorldMouseClicked(Vector3 worldPos)
    {
        // Spawns the click effect under this persistent transform at the world position of the
        // mouse-up.
        GlobalMouseSpark.Show(transform, worldPos);
    }

    void Initial()
    {
        // Counters start at zero, so the first Hide after a Show turns each overlay off.
        _loadingMaskCount = 0;
        _normalMaskCount = 0;
        _loadingResMaskCount = 0;
        //測試用
        Application.targetFrameRate = Config.GameFps;
        ApplicationEx.Init();
        // AppPause runs on each pause notification; it logs the event and then disposes the
        // analytics tracker.
        ApplicationEx.OnAppPause += AppPause;
        Screen.sleepTimeout = Config.SleepTimeOut;
        // Only one touch is processed at a time.
        Input.multiTouchEnabled = false;
        FpsObj.SetActive(false);

        GlobalInputManager.Initialize();

        InitialEngine();

        // Tweens are recycled by default and run in safe mode; capacity is reserved for 200
        // tweeners and 10 sequences.
        DG.Tweening.DOTween.Init(recycleAllByDefault: true, useSafeMode: true, logBehaviour: DG.Tweening.LogBehaviour.Verbose).SetCapacity(200, 10);

        // The connect callback is empty; connection errors go to OnNetConnectErrorEvent and server
        // push payloads to OnNetSystemEvent.
        NetBaseEvent<NetConnectEvent>.AddCallback(OnNetConnectEvent);
        NetBaseEvent<NetConnectErrorEvent>.AddCallback(OnNetConnectErrorEvent);
        NetBaseEvent<Json>.AddCallback(OnNetSystemEvent);

        // Instantiates the MainSourceManager template as a child and keeps the component taken
        // from that copy.
        SourceManager = gameObject.ExAddChild(MainSourceManager.gameObject).GetComponent<MainSourceManager>();
        //Achieve 注入完成則顯示
        PBDatas.AchieveData.Event.AddCallback(AchieveEventType.COMPLETE, CheckAndShowAchieveComplete);
        //初始化Google analytics v4
        googleAnalytics.bundleVersion = Config.Version;
        // Sends queued hits before the first screen log; bundleVersion is set just before so those
        // hits carry Config.Version.
        googleAnalytics.DispatchHits();
        SendLogScreen("Login");
        LocalNotificationManager.Init();

        PBLocalNotification.Init();
    }

    public void AppPause()
    {
        // Reports the current sub-UI SID with value 5 as an InGame AppPause event; the tracker is
        // disposed only after this log call.
        SendLogEvent("InGame", "AppPause", PBStage.SubUISID.ToString(), 5);
        googleAnalytics.Dispose();
    }
    
    /// <summary>
    /// 播放撥片
    /// </summary>
    public IEnumerator PlayStreamVideo(string url)
    {
        // With no player assigned the coroutine ends at once, so callers can always yield on it.
        if (videoPlayer != null)
        {
            yield return videoPlayer.PlayAsync(url);
            // The player is stopped and unloaded once PlayAsync finishes, so each call releases
            // the video it played.
            videoPlayer.StopAndUnload();
        }
    }

    IEnumerator SendBug()
    {
        // Nothing is sent unless a log entry has been selected in the Reporter.
        if (Reporter.Instance.selectedLog != null)
        {
            // Name and id stay empty when no user data is loaded or a field is blank, so a report
            // can still be sent before login.
            var name = string.Empty;
            var id = string.Empty;
            //已登入
            if (PBDatas.UserData != null)
            {
                if (!string.IsNullOrEmpty(PBDatas.UserData.NickName))
                {
                    name = PBDatas.UserData.NickName;
                }
                if (!string.IsNullOrEmpty(PBDatas.UserData.Id))
                {
                    id = PBDatas.UserData.Id;
                }
            }
            // Sends the selected entry together with the whole log list; the outcome is read
            // afterwards from LastSendError and LastSuccessId.
            yield return CyrevioBugReport.SendBug(CyrevioBugReport.Project.PB, name, id,
                Reporter.Instance.selectedLog, Reporter.Instance.logs);

            if (string.IsNullOrEmpty(CyrevioBugReport.LastSendError))
            {
                Debug.Log(string.Format("[回報錯誤成功:{0}]", CyrevioBugReport.LastSuccessId));
            }
            else
            {
                Debug.LogWarning(string.Format("[回報錯誤失敗:{0}]", CyrevioBugReport.LastSendError));
            }
        }
        else
        {
            Debug.LogWarning("請先選擇一條記錄做回報!");
        }
    }
    /// <summary>
    /// Initializes engine subsystems in a fixed sequence; the scene manager gets the Canvas name
    /// with SID.NONE, and NetManager gets the game.php endpoint under LoginController.ServerPath
    /// plus OnNetFail as its failure handler.
    /// </summary>
    void InitialEngine()
    {
        //初始化Resource介面
        PBResource.ExInitialize();
        //初始化設定介面
        PBSettings.ExInitialize();
        //設定使用中文
        SettingsManager.IsEnText = true;
        //初始化文字表
        TableManager.UseBundle = false;
        //初始化場景管理
        PBStage.ExInitialize("Canvas", SID.NONE);
        //初始化資料介面
        PBDatas.ExInitialize();
        //初始化資料管理
        DatasManager.Initialize(Config.DataStorageSize);
        //初始化訊息管理
        MessageManager.Initialize(SystemMsgLayer, "Message/Prefab/");
        //初始化萬能購管理控制器
        IAPManager.Initialize(false);
        //初始化Loader
        LoaderManager.Initialize(LoginController.PatchPath);
        
        

        //初始化NET
        NetManager.Initialize(LoginController.ServerPath + "game.php", Config.NetMode, OnNetFail);
        // Network traffic toggles the shared loading overlay through the counted
        // Show/HideLoadingMask, so overlapping requests keep it visible until the last one closes.
        NetManager.OnOpenMask += ShowLoadingMask;
        NetManager.OnCloseMask += HideLoadingMask;
        LongPolling.Initialize(LoginController.LongPollingServerPath);
    }
    public void ShowLoadingMask()
    {
        // Example: two requests call Show (count 2); the first Hide leaves count 1 and the mask
        // stays; the second Hide reaches 0 and hides it.
        LoadingMask.SetActive(true);
        _loadingMaskCount++;
    }
    public void HideLoadingMask()
    {
        _loadingMaskCount--;
        // The count is clamped back to zero so an unmatched extra Hide cannot drive it negative
        // and leave a later Show-Hide pair unbalanced.
        if (_loadingMaskCount <= 0)
        {
            LoadingMask.SetActive(false);
            _loadingMaskCount = 0;
        }
    }
    /// <summary>
    /// Same counting scheme as the loading mask, for the resource-loading overlay.
    /// </summary>
    public void ShowLoadingResMask()
    {
        LoadingResMask.SetActive(true);
        _loadingResMaskCount++;
    }
    public void HideLoadingResMask()
    {
        _loadingResMaskCount--;
        if (_loadingResMaskCount <= 0)
        {
            LoadingResMask.SetActive(false);
            _loadingResMaskCount = 0;
        }
    }
    /// <summary>
    /// Same counting scheme again, for the plain semi-transparent overlay.
    /// </summary>
    public void ShowNormalMask()
    {
        NormalMask.SetActive(true);
        _normalMaskCount++;
    }
    public void HideNormalMask()
    {
        _normalMaskCount--;
        if (_normalMaskCount <= 0)
        {
            NormalMask.SetActive(false);
            _normalMaskCount = 0;
        }
    }

    void OnNetConnectEvent(NetConnectEvent data)
    {
    }
    /// <summary>
    /// Maps a connection error to a forced-logout message; only the maintenance status skips the
    /// logout dialog.
    /// </summary>
    void OnNetConnectErrorEvent(NetConnectErrorEvent data)
    {
        string msg = string.Empty;
        // Error types not listed here leave msg empty and still reach LogoutForceMsg.
        switch (data.ErrType)
        {
            case NetConnectErrorType.RESULT_IS_NULL:
            case NetConnectErrorType.RESULT_JSON_DECODE_ERROR:
            case NetConnectErrorType.NO_STATUS:
                msg = string.Format("連線中斷\n[錯誤代碼:{0}]", data.ErrType);
                break;
            case NetConnectErrorType.EXCEPTION_STATUS:
                // Param[0] carries the server status as an int; for -1003, Param[1] carries the
                // maintenance payload, which is parsed as Json.
                var status = (int)data.Param[0];
                switch (status)
                {
                    //重複登入&網遊資料異常需要登出
                    case -1001://帳號重覆登入                    
                        msg = string.Format("帳號重覆登入\n[錯誤代碼:{0},{1}]", data.ErrType, status);
                        break;
                    case -1002://連線中斷
                        msg = string.Format("連線中斷\n[錯誤代碼:{0},{1}]", data.ErrType, status);
                        break;
                    //system維護
                    case -1003:
                        CommonMessage.ServerMaintainMsg(Json.Parse(data.Param[1]), PBDatas.LoadingData.MaintainMsg);
                        // Returns before LogoutForceMsg so maintenance shows its own message
                        // instead of the forced logout.
                        return;
                    case -1004://帳號已被封鎖
                        msg = string.Format("連線中斷\n[帳號已被封鎖:{0},{1}]", data.ErrType, status);
                        break;
                    //其他不明原因
                    default:
                        msg = string.Format("連線中斷\n[錯誤代碼:{0},{1}]", data.ErrType, status);
                        break;
                }
                break;
        }
        CommonMessage.LogoutForceMsg(msg);
    }
    /// <summary>
    /// Handles a server push; each known key is checked independently, so one payload can update
    /// several systems, applied in the order written below.
    /// </summary>
    void OnNetSystemEvent(Json data)
    {
        /*
         * del:					//刪除拼圖道具
         * res:					//更新玩家資本資源
         * achieve: 			//成就資訊
         * event:    			//事件
         * timeline:    		//時代線
         * mail:    			//信件
         * mod: 				//修改資料
         * def_team:			//防守配置、屬性加成
         * ext:					//額外發送
        */
        if (data.ContainsKey("del"))
        {
            var json = data["del"];
            // Each entry's value is a jigsaw id; ids not held locally are skipped.
            foreach (var de in json)
            {
                var jgData = PBDatas.JigsawData.GetSingleJigsawById((int)de.Value);
                if (jgData != null)
                    PBDatas.JigsawData.RemoveJigsaw(jgData);
            }
        }
        if (data.ContainsKey("res"))
        {
            ResourceManager.AddResourceItemsFromServer(data["res"]);
        }
        if (data.ContainsKey("achieve"))
        {
            PBDatas.AchieveData.SetAchieveData(data["achieve"]);
        }
        if (data.ContainsKey("event"))
        {
            PBDatas.UpdateData.UpdateFlag(data["event"]);
        }
        if (data.ContainsKey("timeline"))
        {
            //取出人物誌data
            var timelineData = (TimelineUIData)PBDatas.UIDatas.UI(SID.TimelineController);
            // The cast requires that SID.TimelineController maps to a TimelineUIData; any other
            // type throws InvalidCastException.
            timelineData.UpdateFlag(data["timeline"]);
        }
        if (data.ContainsKey("mail"))
        {
            // Stores the mail value as an int in the shared mail status.
            AllBuildStatus._MailInfo.Value = data["mail"].IntValue;
        }
        if (data.ContainsKey("mod"))
        {
            var json = data["mod"];
            foreach (var de in json)
            {
                // Jigsaws named in mod are only flagged through their Update tag; their data is
                // not replaced here.
                var jgData = PBDatas.JigsawData.GetSingleJigsawById((int)de.Value);
                if (jgData != null)
                    jgData.FHData.Update.Tag = true;
            }
        }
        if (data.ContainsKey("def_team"))
            PBDatas.PlayerData.SetDefenseData(data["def_team"]);
        if (data.ContainsKey("ext"))
        {
            // 加訊息提示
            IResourceItem[] resource = ResourceManager.AddResourceItemsFromServer(data["ext"]);
            // Only the first resource item from ext gets a tip, shown in its own coroutine so this
            // handler does not wait for it.
            CoroutineV2.StartCoroutine(TipManager.ShowTokenTip(resource[0]));
        }
    }
    /// <summary>
    /// Drives the timeout dialog: the resend button stays disabled through a 10-second countdown,
    /// and the coroutine ends only once the player picks an option, so failResult.IsResend is
    /// settled when it returns.
    /// </summary>
    public IEnumerator OnNetFail(NetBaseControl.NetFailResult failResult)
    {
        bool wait = true;
        int sec = 10;
        MessageNormalData msgData = MessageNormalMethod.CreateYesNo("網路連線逾時",
                    x =>
                    {
                        // Only the confirm choice asks for a resend; both choices clear wait.
                        failResult.IsResend = true;
                        wait = false;
                    },
                    x => { wait = false; }
                    );

        var msg = (MessageNormal)MessageManager.AddMessage(SystemMsgLayer, msgData);
        msg.EnterBtn.interactable = false;
        // Example: the label reads 重送(10), then 重送(9) a second later, down to 重送(1); after the
        // tenth wait sec is 0 and the loop exits. A choice made during the countdown is noticed
        // after the current one-second wait and ends the coroutine early.
        while (sec > 0)
        {
            msg.EnterText.text = string.Format("重送({0})", sec);
            yield return new WaitForSeconds(1);
            sec--;
            if (!wait)
                yield break;
        }
        msg.EnterText.text = "重送";
        msg.EnterBtn.interactable = true;
        // Polls each frame until one of the dialog callbacks clears wait.
        while (wait)
        {
            yield return null;
        }
    }
    //取得優化用戳印資訊
    public IEnumerator LoadGameDatas()
    {
        // The login data requests are grouped under Parallel; ThenSerial queues the jigsaw,
        // alliance-invite and degree requests as a later stage, and Then puts InitialReportInfo
        // last.
        yield return CoroutineV2.Parallel(
            GetUserData(),
            GetUserResources("_login"),
            GetBuildingInfo(),
            GetPlayerData(),
            GetCollectionListsData(),
            MapController.GetMapData(null),
            GetBuffData(),
            askGuidMissionId(),
            GetUserAdsCount(),
            AchieveManager.GetAchieveLockCondition(null),
            AchieveManager.GetSolveAchieveId(),
            CrossController.GetCrossStep(),
            CrossController.GetCrossReportInfo(null),
            LoginRewardPanel.GetLoginRewardInfo(false),
            DailyTaskPanel.GetDailyTaskInfo(false),
            HotSpringPanel.GetHotSpringInfo(),
            AllianceController.MyAllianceInfo(null),
            TimelineController.AskYearList()
        ).ThenSerial(
            GetJigsawData(),
            AllianceInvitUI.CheckAllianceInviteListByServer(),
            GetDegreeData() //取得關卡拼圖星星數
        ).Then( // 初始化需要報到的通知物件用
            InitialReportInfo()
        ).Start();
    }

    /// <summary>
    /// Wraps the synchronous report initialization as a coroutine so it can be a stage in
    /// LoadGameDatas.
    /// </summary>
    public IEnumerator InitialReportInfo()
    {
        PBDatas.UpdateData.InitialReporForMainSystem();
        yield break;
    }

    /// <summary>
    /// The build-info request is started and the coroutine finishes at once without waiting for any
    /// reply.
    /// </summary>
    public IEnumerator GetBuildingInfo()
    {
        AllBuildStatus.RequestAllBuildsInfos();
        yield break;
    }
    /// <summary>
    /// Logs the error and shows it in an OK dialog; callers pass an empty string for statuses they
    /// have no text for.
    /// </summary>
    public static void ShowNetErrorMsg(string error)
    {
        DebugEx.LogError(error);
        CommonMessage.createOkUI(error);
    }
    public static void ShowDevelopingMsg()
    {
        CommonMessage.createOkUI("努力開發中....再等一下唷^_^");
    }
    public IEnumerator EnumeratorShowLoadingPage()
    {
        // Resets the bar to 0 before showing the page so progress from a previous run is not
        // displayed.
        FullLoadingMask.SetLoadProgress(0);
        FullLoadingMask.gameObject.SetActive(true);
        yield break;
    }
    public IEnumerator EnumeratorHideLoadingPage()
    {
        FullLoadingMask.SetLoadProgress(100);

        // Holds the full bar on screen for half a second before hiding it.
        yield return new WaitForSeconds(0.5f);
        FullLoadingMask.gameObject.SetActive(false);
    }
    /// <summary>
    /// progress uses the same 0-100 scale as the show and hide coroutines.
    /// </summary>
    public void SetLoadingPageProgress(int progress)
    {
        FullLoadingMask.SetLoadProgress(progress);
    }

    //整理變數
    public static void OnBackToLogin()
    {
        // Static so it runs without an instance; the work happens in the BackToLogin coroutine.
        CoroutineV2.StartCoroutine(BackToLogin());
    }

    static IEnumerator BackToLogin()
    {
        DebugEx.Log("返回登入畫面, 初始資料");

        //換場景
        if (StageManager.GetNowSceneSID != SID.LoginController)
        {
            yield return CoroutineV2.Serial(
                PBStage.ExChangeScene(SID.LoginController),
                MainMenuController.ClearLastScene()
                ).Start();
        }

        Reset();
    }
    static void Reset()
    {
        //清除遊戲進行暫存資料
        GameDatasManager.Clear();
        //斷線(此段要在清除資料後 ContinuedCommunicationFailureCount = 5)
        NetManager.Logout(false);
        //重置ui設定
        SettingsManager.ResetSetting();
        //清除stage
        TableManager.Reset();
        StageManager.ClearStageStack();
    }

    public void SendLogScreen(string screen)
    {
        googleAnalytics.LogScreen(screen);
    }

    public void SendLogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        googleAnalytics.LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    /// <summary>
    /// Called on the achieve COMPLETE event with the achievement id in param[0]; shows the mission
    /// popup when that id is the map's guide mission achievement or appears in the daily task list,
    /// and a null daily list counts as not daily.
    /// </summary>
    private void CheckAndShowAchieveComplete(object[] param)
    {
        var achID = (int)param[0];

        //每日任務
        var isDaily = PBDatas.DailyTaskData.DailyList != null ? PBDatas.DailyTaskData.DailyList.Where(c => c.AchieveID == achID).Count() > 0 : false;
        //導引/每日任務
        if (achID == ((MapUIData)PBDatas.UIDatas.UI(SID.MapController)).GuideMissionAchieveId || isDaily)
        {
            MissionAccomplished.Show();
        }
    }

    public IEnumerator GetUserData()
    {
        DebugEx.Log("SendRID56 : 開始要求玩家資本資料");
        var req = new RID56Request();
        yield return NetManager.Send(req);
        // When IsResultCorrect fails nothing is stored and no dialog appears; any non-zero status
        // shows an error, with text only for status 11.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                PBDatas.UserData.SetData(req.Result);
            }
            else
            {
                string error = string.Empty;
                switch (req.Status)
                {
                    case 11:
                        error = "資料庫查無玩家資料";
                        break;
                }
                ShowNetErrorMsg(error);
            }
        }
    }

    public IEnumerator GetUserResources(params object[] message)
    {
        DebugEx.Log("SendRID10 : 取得玩家資源");
        // message is passed to the RID10 request; LoadGameDatas passes "_login".
        var req = new RID10Request(message);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                ResourceManager.AddResourceItemsFromServer(req.Result);
            }
            else
            {
                // Unlike the other requests, the raw status and result are put into the dialog
                // text.
                ShowNetErrorMsg("收到rid10錯誤回傳資料: status:" + req.Status + "data:" + req.Result.ToString());
            }
        }
    }
    
    public IEnumerator GetPlayerData()
    {
        DebugEx.Log("SendRID51 : 開始要求所有球員資料");
        var req = new RID51Request();
        yield return NetManager.Send(req);
        // Statuses 11 and 12 have messages; any other non-zero status shows an empty error.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                PBDatas.PlayerData.SetData(req.Result);
            }
            else
            {
                var error = string.Empty;
                switch (req.Status)
                {
                    case 11:
                        error = "資料庫查無玩家卡片資料";
                        break;
                    case 12:
                        error = "玩家卡片資料解析有誤";
                        break;
                }
                ShowNetErrorMsg(error);
            }
        }
    }

    public IEnumerator GetCollectionListsData()
    {
        DebugEx.Log("SendRID146 : 要求已有卡片資料");
        var req = new RID146Request();
        yield return NetManager.Send(req);
        // Failures are ignored silently; the collection is updated only on a correct status-0
        // reply.
        if (req.IsResultCorrect() && req.Status == 0)
        {
            PBDatas.BookData.SetData(req.Result);
        }
    }
    /// <summary>
    /// mapID 0 is the value LoadGameDatas uses; callback runs only after a status-0 reply has been
    /// applied.
    /// </summary>
    public static IEnumerator GetJigsawData(int mapID = 0, System.Action callback = null)
    {
        DebugEx.Log("SendRID71 : 開始要求所有拼圖資料");
        var req = new RID71Request(mapID);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                ResourceManager.AddResourceItemsFromServer(req.Result);
                if (callback != null)
                    callback();
            }
            else if (req.Status == 11) yield break; // 玩家無拼圖資料                        
            else // 有錯誤
            {                
                // Status 11 ends quietly as no data; 12 and 13 pick their own string table
                // entries, and any other status falls back to entry 16004.
                int error = 16004;
                switch (req.Status)
                {
                    case 12:
                        error = 1562;
                        break;
                    case 13:
                        error = 1563;
                        break;
                }

                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }
    }

    /// <summary>
    /// An empty id list returns without sending; the reply fills the market's full item list, while
    /// GetSimpleItemsInfo sends the same request but fills the simple list.
    /// </summary>
    public IEnumerator GetItemsInfo(IList<int> itemIds)
    {
        if (itemIds.Count == 0)
        {
            yield break;
        }

        DebugEx.Log("SendRID100 : 查詢商店道具狀態");
        var req = new RID100Request(itemIds);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                var MarketData = (MarketUIData)PBDatas.UIDatas.UI(SID.MarketController);
                MarketData.SetItemList(req.Result);
            }
            else
            {
                string error = string.Empty;
                switch (req.Status)
                {
                    case 11://列表有誤
                        error = "列表有誤";
                        break;
                }
                ShowNetErrorMsg(error);
            }
        }
    }


    public IEnumerator GetSimpleItemsInfo(IList<int> itemIds)
    {
        if (itemIds.Count == 0)
        {
            yield break;
        }

        DebugEx.Log("SendRID100 : 查詢商店道具狀態");
        var req = new RID100Request(itemIds);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                var MarketData = (MarketUIData)PBDatas.UIDatas.UI(SID.MarketController);
                MarketData.SetSimpleItemList(req.Result);
            }
            else
            {
                string error = string.Empty;
                switch (req.Status)
                {
                    case 11://列表有誤
                        error = "列表有誤";
                        break;
                }
                ShowNetErrorMsg(error);
            }
        }
    }

    bool CanBuyStamina(StoreItem item)
    {
        return PBDatas.UserData.Stamina < PBDatas.UserData.StaminaMax;
    }

    /// <summary>
    /// First checks locally whether the resource the item refills is already at its cap; if so it
    /// shows the store message and sends nothing.
    /// </summary>
    public IEnumerator BuyItem(StoreItem item)
    {
        var canBuy = true;
        var nMsg = string.Empty;
        switch (item.Type)
        {
            case StoreType.RESTORE_STAMINA:
                if (PBDatas.UserData.Stamina >= PBDatas.UserData.StaminaMax)
                {
                    canBuy = false;
                    nMsg = PBSettingsV3.Basic[3].CnName;
                }
                break;

            case StoreType.ADD_INTERNAL:
                if (PBDatas.UserData.Internal >= PBDatas.UserData.InternalMax)
                {
                    canBuy = false;
                    nMsg = PBSettingsV3.Basic[19].CnName;
                }
                break;

            case StoreType.ADD_CROSS:
                if (PBDatas.UserData.CrossKey >= PBDatas.UserData.CrossKeyMax)
                {
                    canBuy = false;
                    nMsg = PBSettingsV3.Basic[12].CnName;
                }
                break;
        }

        if (!canBuy)
        {
            // Store string 2001 is combined with the item name and the capped resource's label.
            CommonMessage.createOkUI(string.Format(PBSettingsV3.Store.StringStore[2001].Msg.ExCombineString(item.Name, nMsg)));
            yield break;
        }

        DebugEx.Log("SendRID101 : 購買道具");
        var req = new RID101Request(item.Id);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // On success the item's own state is refreshed first, then the payment and the
                // first received reward are applied together.
                item.SetData(req.Result["item"]);
                //資源記得要扣資源
                var resource = new Json();
                resource.IsArray = true;
                // Index 0 is the first pay entry; index 1 is added only when get has at least one
                // entry, so a purchase with no reward applies just the cost.
                resource[0] = req.Result["pay"][0];
                if (req.Result["get"].Count > 0)
                    resource[1] = req.Result["get"][0];
                PBResource.ExAddResourceItemsFromServer(resource, true);
                PBAudio.Play(AudioID.ReceiveReward);
            }
            else
            {
                // Status 15 shows store string 2001 with a label chosen by item type; BUY_RESOURCE
                // looks its label up through the first value of the item's settings data.
                if (req.Status == 15)
                {
                    var strName = string.Empty;
                    switch (item.Type)
                    {
                        case StoreType.BUY_RESOURCE:
                            strName = PBSettingsV3.Basic[item.SettingsData.Value[0].IntValue].CnName;
                            break;
                        case StoreType.RESTORE_STAMINA:
                            strName = PBSettingsV3.Basic[3].CnName;
                            break;
                        case StoreType.ADD_CROSS:
                            strName = PBSettingsV3.Basic[12].CnName;
                            break;
                        case StoreType.ADD_INTERNAL:
                            strName = PBSettingsV3.Basic[19].CnName;
                            break;
                        default:
                            {
                                strName = string.Empty;
                            }
                            break;
                    }
                    CommonMessage.createOkUI(string.Format(PBSettingsV3.Store.StringStore[2001].Msg.ExCombineString(item.Name, strName)));
                    yield break;
                }

                string error = string.Empty;
                switch (req.Status)
                {
                    case 11:
                        error = "購買商品有誤";
                        break;
                    case 12:
                        error = "已達當日購買上限，無法購買";
                        break;
                    case 13:
                        error = "時效商品時效未過，無法購買";
                        break;
                    case 14:
                        error = "錢不夠";
                        break;
                }
                // Statuses outside 11 to 14 show an empty error.
                ShowNetErrorMsg(error);
            }
        }
    }

    /// <summary>
    /// Same flow as BuyItem without the local cap check; on success only the first get entry is
    /// applied.
    /// </summary>
    public IEnumerator UseItem(StoreItem item)
    {
        DebugEx.Log("SendRID102 : 使用道具");
        var req = new RID102Request(item.Id);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                item.SetData(req.Result["item"]);
                //資源記得要加資源
                var resource = new Json();
                resource.IsArray = true;
                resource[0] = req.Result["get"][0];
                PBResource.ExAddResourceItemsFromServer(resource, true);
            }
            else
            {
                if (req.Status == 15)
                {
                    var strName = string.Empty;
                    switch (item.Type)
                    {
                        case StoreType.RESTORE_STAMINA:
                            strName = PBSettingsV3.Basic[3].CnName;
                            break;
                        case StoreType.BUY_RESOURCE:
                            strName = PBSettingsV3.Basic[item.SettingsData.Value[0].IntValue].CnName;
                            break;
                        case StoreType.ADD_CROSS:
                            strName = PBSettingsV3.Basic[12].CnName;
                            break;
                        case StoreType.ADD_INTERNAL:
                            strName = PBSettingsV3.Basic[19].CnName;
                            break;
                        default:
                            {
                                strName = string.Empty;
                            }
                            break;
                    }
                    CommonMessage.createOkUI(string.Format(PBSettingsV3.Store.StringStore[2001].Msg.ExCombineString(item.Name, strName)));
                    yield break;
                }

                var error = string.Empty;
                switch (req.Status)
                {
                    case 11:
                        error = "使用商品有誤";
                        break;
                    case 12:
                        error = "無可用數量";
                        break;
                    case 13:
                        error = "使用道具設定錯誤";
                        break;
                }
                ShowNetErrorMsg(error);
            }
        }
    }

    public IEnumerator GetBuffData()
    {
        // Skips the request entirely when not connected, ending without error.
        if (NetManager.IsConnectToServer() == false)
            yield break;

        var req = new RID91Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                ResourceManager.AddResourceItemsFromServer(req.Result);
            }
        }
    }

    /// <summary>
    /// type selects whether the result goes to the Enhance or the Grant UI data; status 11 clears
    /// that field to null, and other statuses are only logged.
    /// </summary>
    public static IEnumerator GetExpExchangeInfo(ExpExchangeType type)
    {
        DebugEx.Log("SendRID217 : 取得經驗轉換資料");

        var req = new RID127Request(type);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                if (type == ExpExchangeType.Enhance)
                    ((EnhanceUIData)PBDatas.UIDatas.UI(SID.EnhanceController)).ExpExchangeResult = req.Result;
                else
                    ((GrantUIData)PBDatas.UIDatas.UI(SID.GrantController)).ExpExchangeResult = req.Result;
            }
            else if (req.Status == 11)
            {
                if (type == ExpExchangeType.Enhance)
                    ((EnhanceUIData)PBDatas.UIDatas.UI(SID.EnhanceController)).ExpExchangeResult = null;
                else
                    ((GrantUIData)PBDatas.UIDatas.UI(SID.GrantController)).ExpExchangeResult = null;
            }
            else
            {
                DebugEx.LogError("rid217 err");
            }
        }
    }

    #region MISC

    /// <summary>
    /// Stores the guide mission id in the map UI data; status 11 leaves the stored id unchanged.
    /// </summary>
    private IEnumerator askGuidMissionId()
    {
        DebugEx.Log("要求導引任務ID");

        var req = new RID250Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                var map = (MapUIData)PBDatas.UIDatas.UI(SID.MapController);
                map.GuideMissionId = (int)req.Result;
            }
            else if (req.Status == 11)
            {
                //沒導引任務
                DebugEx.LogWarning("目前無導引任務");
                yield break;
            }
        }
    }

    public static IEnumerator GetUserAdsCount()
    {
        DebugEx.Log("SendRID480 : 今日AD次數");
        var req = new RID480Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                PBDatas.UserData.SetAdsInfo(req.Result);
            }
            else
            {
                // Any non-zero status shows League string entry 16004.
                var error = 16004;//錯誤
                CommonMessage.createOkUI(PBSettingsV3.League.String[error].Msg);
            }
        }
    }


    /// <summary>
    ///  查詢並存放關卡拼圖星星數
    /// </summary>
    public static IEnumerator GetDegreeData()
    {
        // Collects the distinct jigsaw ids kept in Map.StringCommon entries 81 to 85; for example,
        // entries holding 5, 5, 7, 9, 9 give the list [5, 7, 9].
        var degreeLists = new List<int>();
        int id = 0;
        int jgId = 0;
        for (int i = 0; i < 5; i++)
        {
            id = 81 + i;
            // Convert.ToInt32 parses the entry text; a non-numeric entry throws and stops the
            // coroutine.
            jgId = Convert.ToInt32(PBSettingsV3.Map.StringCommon[id].Msg);
            if (degreeLists.Contains(jgId) == false)
            {
                degreeLists.Add(jgId);
            }
        }
        if (degreeLists.Count > 0)
        {
            // Requests foothold info for those ids with null as the second argument and 1 as the
            // third, waiting for it to finish.
            yield return CoroutineV2.StartCoroutine(JigsawController.GetFootholdInfo(degreeLists, null, 1));
        }
        else
        {
            yield return null;
        }
    }

    #endregion
}
