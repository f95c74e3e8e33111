/*
 * Runs the login scene: it downloads a server-status file, then login messages and loading data,
 * picks the login or account-creation buttons, signs in by guest or Facebook, and then loads
 * assets, settings and tables before moving to the next scene. The flow is a chain of coroutines:
 * Awake starts InitialSettingStatus, which leads to InitialAccount and StartLoadInitData, and that
 * ends in FinishInitData showing one button set. A login button then runs RunLoginProcess and
 * OnLogin, and OnLoginResult runs the loading sequence that ends in _gotoWhere. The static IsOut
 * and IsSubmit flags choose which hosts every path property returns, and InitializePath pushes
 * those hosts into the loader and network managers.
 */
using System;
using System.Linq;
using System.Text;
using Engine;
using Engine.Configs;
using Engine.Datas;
using Engine.Facebook;
using Engine.Loader;
using Engine.Net;
using Engine.Resource;
using Engine.Settings;
using Engine.Stage;
using Engine.TableV3;
using GameSettings = Engine.TableV3.GameSettings;
using UnityEngine;
using UnityEngine.UI;
using EngineU5.DatasManagerV2;
using EngineU5.DatasManagerV2.Core;
using System.Collections;
using System.Collections.Generic;
using Engine.AudioV2;

using HeavyDutyInspector;
using Assets.Common.Scripts.Datas.UIData;
using Battle.View;
using static Common.Data.PBDatas;
using static Common.GameDatas.LoadingData;
using Common.Data;

public class LoginController : BaseStage
{
    /// <summary>
    /// 【客戶端指定路徑請求表單】
    /// </summary>
    public class RID99Request : BaseRequestV2
    {
        /// <summary>
        /// Kept out of JSON serialization, so the request id 99 is sent only through the base
        /// request's own handling and not as a payload field.
        /// </summary>
        [JsonIgnore]
        public override int Rid { get { return 99; } }
    }

    /// <summary>
    /// 轉不同的場景用
    /// </summary>
    public delegate System.Collections.IEnumerator GotoWhere();

    /// <summary>
    /// Set only by CleanBundle and read by OnClearAll, so the Unity cache is wiped on the next
    /// successful login rather than straight away.
    /// </summary>
    bool _cleanBundle = false;
    [Comment("中央管理器", CommentType.Info)]
    public MainControl MainCanvas;
    [Comment("登入遊戲鈕", CommentType.Info)]
    public GameObject[] LoginBtn;
    [Comment("建立帳號鈕", CommentType.Info)]
    public GameObject[] CreateBtn;
    [Comment("版號", CommentType.Info)]
    public Text TxVersion;
    [Comment("使用者條款視窗", CommentType.Info)]
    public GameObject ObjRule;
    [Comment("使用者條款內容", CommentType.Info)]
    public GameObject ObjRuleContent;
    [Comment("使用者條款標題", CommentType.Info)]
    public Text TxRuleTitle;
    [Comment("使用者條款內文", CommentType.Info)]
    public Text TxRuleContent;
    [Comment("載入中文字", CommentType.Info)]
    public Text TxLoadingFirstData;
    [Comment("載入預設Loading角色用的圖", CommentType.Info)]
    public RawImage UIDefaultLoadingPlayer;
    [Comment("是否是送審環境", CommentType.Info)]
    public Toggle[] ToggleSubmit;
    [Comment("是否是外版", CommentType.Info)]
    public Toggle[] ToggleOut;
    /// <summary>
    /// Counts table-load events for the progress bar in OnLoadEvent; OnLoginResult sets it back to
    /// zero before loading starts.
    /// </summary>
    int _loadingCount;
    /// <summary>
    /// Parsed login_messages.txt; stays null until StartLoadInitData downloads it, and OpenVideo,
    /// DebugCreate and CheckRules read fixed indexes from it.
    /// </summary>
    Json _loginMessage;
    /// <summary>
    /// Parsed login_status.txt; index 1 is the open flag, index 2 the message and index 3 the URL
    /// opened when the server is closed.
    /// </summary>
    Json _loginStatus; 
    /// <summary>
    /// Platform picked when the rules window opened, held until OnClickRulesOK starts account
    /// creation with it.
    /// </summary>
    LoginPlatform _loginPlatfrom;
    public RawImage TestImg;
    /// <summary>
    /// Scene-change routine run last in the login loading chain; InGame by default, and the battle
    /// debug buttons swap in GoBattle before logging in.
    /// </summary>
    private GotoWhere _gotoWhere = InGame;
    /// <summary>
    /// Static, so the chosen environment outlasts this scene and is read by the static ServerPath,
    /// PatchPath and SocketIp properties.
    /// </summary>
    static bool IsOut = false;
    static bool IsSubmit = false;
    [Comment("測試登入介面", CommentType.Info)]
    public GameObject TestUserPanel;
    [Comment("測試登入介面2", CommentType.Info)]
    public GameObject TestUserPanel2;
    [Comment("測試登入按鈕", CommentType.Info)]
    public GameObject TestUserBtn;
    [Comment("內版介面", CommentType.Info)]
    public GameObject InsidePanel;
    [Comment("外版介面", CommentType.Info)]
    public GameObject OutsidePanel;
    /// <summary>
    /// Asset bundle paths loaded together by LoadFirstPackUI as the last step after login.
    /// </summary>
    readonly string[] _firstPackageUIPreloads = 
    {
        "textures/Map/Map_obj",
        "textures/Map/Map2_obj",
        "textures/DrawCard/DrawCard_05",
        "textures/DrawCard/DrawCard_06",
        "textures/DrawCard/DrawCard_08",
        "textures/DrawCard/DrawCard_09",
        "textures/DrawCard/DrawCard_img04",
        "textures/DrawCard/DrawCard_img07",
        "textures/DrawCard/DrawCard_obj",
        "textures/DrawCard/DrawCard_obj3",
        "textures/DrawCard/DrawCard_obj4",
        "textures/DrawCard/DrawCard_obj5",
        "textures/Market/Market_Image00",
        "textures/Market/Market_Image01",
        "textures/Market/Market_Image02",
        "textures/Market/Market01_obj",
        "textures/Market/MarketServe",
        "textures/Market/TavernServe",
        "textures/Edit_01/Edit_obj",
        "textures/BattleReady/BattleReady",
    };

    /// <summary>
    /// Labels for the first test-login panel; OnLoginTestUser accepts exactly these names plus any
    /// label starting with "test".
    /// </summary>
    readonly string[] TestUserName = new string[] { 
        "QA01", "QA02", "QA03", "QA04", "QA05",
        "QA06", "QA07", "QA08", "QA09", "QA10",
        "QA11", "QA12", "QA13", "QA14", "QA15", 
        "QA16", "QA17", "QA18", "QA19", "QA20", 
        "QA21", "QA22", "QA23", "QA24", "QA25",
        "QA26", "QA27", "QA28", "QA29", "QA30",
        "QA31", "QA32", "QA33", "QA34", "QA35", "QA36",
        "QA37", "QA38", "QA39", "QA40", "測試甲","測試乙"
    };

    /// <summary>
    /// Sets the default outside-version state before anything is downloaded, because
    /// LoadLoginMessage builds its URL from PatchPath, which reads IsOut.
    /// </summary>
    void Awake()
    {
        InsidePanel.SetActive(false);
        OutsidePanel.SetActive(true);

        BattleParam.IsDetailLog = false;
        LoaderManager.IsLocation = false;
        IsOut = true;

        // 如果沒有 MainControl 則創一個新的
        if (!GameObject.Find("MainCanvas"))
        {
            // Only one MainCanvas may exist; it is cloned from the prefab and bound to this stage
            // only when no object with that name is already in the scene.
            GameObject mainCanvas = Instantiate(MainCanvas.gameObject);
            mainCanvas.name = "MainCanvas";
            mainCanvas.transform.localPosition = Vector3.zero;
            mainCanvas.transform.localScale = Vector3.one;
            StageManager.BindStage(SID.LoginController, this);
        }

        InsidePanel.transform.FindChild("content/DebugGroup").gameObject.SetActive(false);
        OutsidePanel.transform.FindChild("content/DebugGroup").gameObject.SetActive(false);

        // Both button sets start hidden; FinishInitData shows one of them once the loading data is
        // ready.
        CreateBtn.ForEach(x => x.gameObject.SetActive(false));
        LoginBtn.ForEach(x => x.gameObject.SetActive(false));

        // Starts the status check that leads on to account setup; the test panels are filled
        // straight away and do not wait for it.
        CoroutineV2.StartCoroutine(InitialSettingStatus());
        InitialTestUser();
        InitialTestUserSec();

        TxVersion.text = "v" + Config.Version;
        ObjRule.SetActive(false);

        AudioManagerV2.Play("musics/Login/signinpage", AudioKind.Music);
    }

    /// <summary>
    /// Downloads login_status.txt only if it has not been loaded yet, so a retry from
    /// FailLoadStatusSetting downloads it again. If the download failed, _loginStatus is still null
    /// and the routine stops, leaving the retry dialog as the only way forward.
    /// </summary>
    IEnumerator InitialSettingStatus()
    {
        //---Settings---
        if (_loginStatus == null)
        {
            LoadRequest loadMessageReq = new LoadRequest(LoadType.Download, "login_status.txt", -1);
            yield return CoroutineV2.StartCoroutine(LoadLoginMessage(loadMessageReq, CompleteLoadStatusSetting, FailLoadStatusSetting));
        }

        if (_loginStatus == null) { yield break; }

        if (!_loginStatus[1].BoolValue) // 伺服器狀態是關閉的
        {
            // With the server closed, no account setup runs; the dialog shows the status message
            // and its button opens the URL from index 3.
            CommonMessage.createOkUI(_loginStatus[2].ToString(), x => { Application.OpenURL((string)_loginStatus[3]); }, string.Empty, string.Empty);
        }
        else
        {
            // The bool result is not used here; the routine only needs account setup to start the
            // loading data.
            InitialAccount();
        }
    }

    /// <summary>
    /// return false 表示無帳號，請顯示註冊介面
    /// </summary>
    /// <returns></returns>
    bool InitialAccount()
    {
        CreateBtn.ForEach(x => x.gameObject.SetActive(false));
        LoginBtn.ForEach(x => x.gameObject.SetActive(false));

        // In offline mode no stored account is checked; the loading data is still fetched, and
        // CompleteDefaultPlayerCard then treats the player as having an account.
        if (Config.NetMode == NetModeType.Offline) 		// 離線模式：直接進入遊戲
        {
            CoroutineV2.StartCoroutine(StartLoadInitData());
            return false;
        }

        // 從記憶體中取得帳號資訊
        string account = PlayerPrefs.GetString(PlayerPrefsName.Account, string.Empty);
        string password = PlayerPrefs.GetString(PlayerPrefsName.Password, string.Empty);
        int platform = PlayerPrefs.GetInt(PlayerPrefsName.Platform, 0);
        // Both a stored account and a password are needed; with either one empty, LoginData is
        // left alone and the create-account button is shown later.
        if (account.ExIsNullOrEmpty() || password.ExIsNullOrEmpty()) 
        {
            CoroutineV2.StartCoroutine(StartLoadInitData());
            return false;
        }

        // The stored platform int is cast back to LoginPlatform; it was saved by OnCreateAccount,
        // with 0 as the default when the key is missing.
        LoginData.SetLoginData((LoginPlatform)platform, account, password);
        CoroutineV2.StartCoroutine(StartLoadInitData());
        return true;
    }

    #region 各種開始按鈕
    /// <summary>
    /// 清除沒有啟用的帳號
    /// </summary>
    public void OnClearAccount()
    {
        // Clears the account in LoginData and runs setup again, so the create button is shown if
        // no account can be rebuilt.
        LoginData.ClearAccount();
        InitialAccount();
    }

    /// <summary>
    /// 播放宣傳影片
    /// </summary>
    public void OpenVideo()
    {
        // The video offer is shown only to players with no account, only after the messages file
        // has loaded, and only when message index 12 is nonzero.
        if (!LoginData.Account.ExIsNullOrEmpty()) { return; }

        if (_loginMessage == null) { return; }

        if (!Convert.ToBoolean(_loginMessage[12].IntValue)) { return; }

        CommonMessage.createYesNoUI((string)_loginMessage[10], x => { CoroutineV2.StartCoroutine(PlayVideo()); }, null, (string)_loginMessage[9], (string)_loginMessage[5], (string)_loginMessage[6]);
    }

    IEnumerator PlayVideo()
    {
        // Login music is stopped for the video and started again once PlayStreamVideo has
        // finished.
        Common.Audio.PBAudio.StopMusic();
        yield return MainControl.Instance.PlayStreamVideo((string)_loginMessage[11]);
        AudioManagerV2.Play("musics/Login/signinpage", AudioKind.Music);
    }

    /// <summary>
    /// 因為開始遊戲會產生記憶體的快取機制，之後的登入按鈕都會改動到遊戲內容
    /// 所以會需要產生建立帳號的按鈕提供開發使用
    /// </summary>
    public void DebugCreate()
    {
        // Asks for confirmation with texts from the messages file and then opens the rules window
        // for a guest account, the same path a normal guest sign-up takes.
        CommonMessage.createYesNoUI((string)_loginMessage[2], x => { CoroutineV2.StartCoroutine(CheckRules(LoginPlatform.Guest)); }, null, (string)_loginMessage[1], (string)_loginMessage[5], (string)_loginMessage[6]);
    }

    /// <summary>
    /// 以測試帳號直接登入，用來測試
    /// </summary>
    public void DebugMrJump()
    {
        // Fills LoginData with a fixed test account and logs in; the default _gotoWhere still
        // applies unless a caller changed it first.
        LoginData.SetLoginData(LoginPlatform.Guest, "QA01", "TEST_PASSWORD");
        CoroutineV2.StartCoroutine(RunLoginProcess());
    }

    /// <summary>
    /// 以測試帳號直接進入戰鬥
    /// </summary>
    public void DebugLyla()
    {
        // The target is swapped before logging in, so OnLoginResult ends in GoBattle instead of
        // InGame.
        _gotoWhere = GoBattle;
        LoginData.SetLoginData(LoginPlatform.Guest, "QA22", "TEST_PASSWORD");
        CoroutineV2.StartCoroutine(RunLoginProcess());
    }

    public void DebugNash()
    {
        LoginData.SetLoginData(LoginPlatform.Guest, "qa00000017", "DEBUG_PASSWORD");
        CoroutineV2.StartCoroutine(RunLoginProcess());
    }

    public void DebugLogin()
    {
        // Logs in with whatever LoginData already holds, normally the account InitialAccount read
        // from PlayerPrefs.
        CoroutineV2.StartCoroutine(RunLoginProcess());
    }

    /// <summary>
    /// 直接進入戰鬥測試模塊，跳過登入螢幕
    /// </summary>
    public void DebugBattle()
    {
        // Sets the battle target, then uses the same fixed test login as DebugMrJump.
        _gotoWhere = GoBattle;
        DebugMrJump();
    }

    IEnumerator Test1()
    {
        // Loads a dialogue prefab as a child of TestImg for a quick visual check.
        yield return TestImg.gameObject.ExAddChildRoutine("prefabs/Dialogue/Leader/lead_" + 921, 1, "lead_" + 921, "leadplayer", StorageType.WeakSave, false, null);
        yield break;
    }

    Coroutine Test2()
    {
        DebugEx.Log("Test2");
        return null;
    }

    /// <summary>
    /// FB登入 
    /// </summary>
    public void OnFBLogin()
    {
        // Facebook login first opens the rules window; creation starts only after OnClickRulesOK.
        CoroutineV2.StartCoroutine(CheckRules(LoginPlatform.Facebook));
    }

    public IEnumerator TesyIcon()
    {
        // Settings and tables are loaded first, so the resource items below can be resolved.
        yield return CoroutineV2.StartCoroutine(LoadSetting());

        Json data = new Json();
        data.IsArray = true;
        // Each entry is a small JSON array that starts with a resource type; the first three use
        // plain ids with a random amount from RandomEx.GetInt(10, 100).
        data[data.Count] = Json.Parse("[" + 1 + "," + RandomEx.GetInt(10, 100) + "]");
        data[data.Count] = Json.Parse("[" + 2 + "," + RandomEx.GetInt(10, 100) + "]");
        data[data.Count] = Json.Parse("[" + 3 + "," + RandomEx.GetInt(10, 100) + "]");

        // Typed resources nest a second array holding an id and a value; the status-icon entry
        // carries a third value of -1.
        data[data.Count] = Json.Parse("[" + ((int)IResourceEnum.攻擊特色) + ",[ " + 101 + "," + RandomEx.GetInt(10, 100) + "]]");
        data[data.Count] = Json.Parse("[" + ((int)IResourceEnum.屬性型態) + ",[ " + 1201 + "," + 1 + "]]");
        data[data.Count] = Json.Parse("[" + ((int)IResourceEnum.技能標記) + ",[ " + 1201 + "," + RandomEx.GetInt(10, 100) + "]]");
        data[data.Count] = Json.Parse("[" + ((int)IResourceEnum.狀態圖示) + ",[ " + 1001 + "," + RandomEx.GetInt(10, 100) + "," + -1 + "]]");
        data[data.Count] = Json.Parse("[22, [1, 0]]");

        GameObject parent = MainControl.NowCanvas.transform.FindChild("Content").gameObject;
        for (int i = 0; i < data.Count; i++)
        {
            // Each entry is turned into an item by ResourceManager and draws its icon under the
            // Content object of the current canvas.
            IResourceItem item = ResourceManager.GetResoureItemFromServer(data[i]);
            item.AddIconObj(parent);
        }
    }
    #endregion

    #region 轉場式
    public static IEnumerator InGame()
    {
        // One-slot array used as an out parameter: CheckBattleRestore puts the battle to restore
        // into slot 0, or leaves it null.
        object[] result = new object[1];
        //判斷戰鬥是否該重播
        yield return BVController.CheckBattleRestore(result).Single().Start();
        // Game data is loaded before either scene change, whichever target is chosen.
        yield return MainControl.Instance.LoadGameDatas().Single().Start();
        //如果重播都為null
        if(result[0] == null)
        {
            yield return StageManager.ChangeScene(SID.MainMenuController).Single().Start();
        }
        else
        {
            // A saved battle was found, so the battle scene opens with the restore result instead
            // of the main menu.
            yield return StageManager.ChangeScene(SID.BVController, result).Single().Start();
        }
    }

    public static IEnumerator GoBattle()
    {
        // Loads game data, then starts the first tutorial battle without passing through the main
        // menu.
        yield return MainControl.Instance.LoadGameDatas().Single().Start();
        yield return CoroutineV2.StartCoroutine(BVController.GetBattleTeachData(BattleType.TEACH_1));
    }

    #endregion

    #region 設定表單
    public IEnumerator LoadSetting()
    {
        // Order matters: the settings file is loaded first, then the settings manager, then the
        // tables listed in GameSettings.Instance.
        yield return GameSettings.Load("gamesettings.txt");

        yield return SettingsManager.LoadGameSettings();

        yield return TableManager.LoadTables(GameSettings.Instance);
    }
    #endregion

    #region 反查
    /// <summary>
    /// 需要最先優先讀取的圖片
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadFirstPackUI()
    {
        // Starts every preload together and waits until all of them finish.
        yield return CoroutineV2.Parallel((IEnumerator[])_firstPackageUIPreloads.Select(url => AssetMgr.LoadAssetBundle(url)).ToArray()).Start();
    }

    private IEnumerator RunCreateProcess(LoginPlatform platform)
    {
        // Guest accounts are created straight away; Facebook first shows the loading mask and runs
        // the SDK login, which goes on in OnLoginSuccessful.
        switch (platform)
        {
            case LoginPlatform.Guest: // 海豹帳號
                CoroutineV2.StartCoroutine(OnCreateAccount(LoginPlatform.Guest));
                break;
            case LoginPlatform.Facebook: // FB帳號
                MainControl.Instance.ShowLoadingMask();
                FacebookManager.ExLogin(OnLoginSuccessful);
                break;
        }
        yield break;
    }

    private IEnumerator RunLoginProcess()
    {
        LoginPlatform platform = LoginData.LoginPlatform;
        // The Facebook SDK must be initialized before a Facebook login; if it is not, Init is
        // called and OnFBInitComplete sends the login later.
        if (!FacebookManager.IsInitialized && platform == LoginPlatform.Facebook)
        {
            FacebookManager.Init(OnFBInitComplete);
        }
        else
        {
            yield return CoroutineV2.StartCoroutine(OnLogin());
        }
    }

    /// <summary>
    /// Read-only view of the submit flag, which OnSubmit or a matching version in
    /// CompleteLoadInitData can set.
    /// </summary>
    public static bool IsSubmitVersion { get { return IsSubmit; } }

    public static string ServerPath
    {
        get
        {
            // Precedence for every host property: a configured host override wins, then the submit
            // environment, then the outside-or-inside choice.
            if (Config.HostOverride != null) { return "http://" + Config.HostOverride + "/"; }
            if (IsSubmit) { return "http://game2.gameserver.example/"; }
            return IsOut ? "http://game.gameserver.example/" : "http://pb.studio.example/";
        }
    }

    public static string LongPollingServerPath
    {
        get
        {
            if (Config.HostOverride != null) { return "http://" + Config.HostOverride + "/"; }
            if (IsSubmit) { return "http://mobile.studio.example/"; }
            return IsOut ? "http://mobile.studio.example/" : "http://mobile.studio.example/";
        }
    }

    public static string PatchPath
    {
        get
        {
            // With a host override, patch files are read from the local _Web_ folder under
            // Application.dataPath instead of over HTTP.
            if (Config.HostOverride != null) { return "file://" + Application.dataPath + "/_Web_/"; }
            if (IsSubmit)
            {
                return "http://patch2.gameserver.example/";
            }
            if (IsOut) { return "http://patch.gameserver.example/"; }
            return "http://203.0.113.73/public/PB/UPB/";
        }
    }

    /// <summary>
    /// 連線聊天室的IP
    /// </summary>
    public static string SocketIp
    {
        get
        {
            // The override is returned as a bare host, since a socket needs no scheme or trailing
            // slash.
            if (Config.HostOverride != null) { return Config.HostOverride; }
            if (IsSubmit)
            {
                return "node2.gameserver.example";
            }
            return IsOut ? "node.gameserver.example" : "pb.studio.example";
        }
    }

    /// <summary>
    /// 連線聊天室的port
    /// </summary>
    public static int SocketPort
    {
        get
        {
            // Outside and submit builds share one chat port; only the inside environment uses the
            // other one.
            if (IsOut || IsSubmit)
                return 6250;

            return 9011;
        }
    }


    /// <summary>
    /// 建立海豹帳號
    /// </summary>
    /// <returns></returns>
    private IEnumerator OnCreateAccount(LoginPlatform loginPlatform, string token = "")
    {
        // Sends the platform, the login platform and an optional token; guest creation passes the
        // empty default token.
        RID0Request create = new RID0Request(Config.Platform, loginPlatform, token);
        yield return NetManager.SendLogin(create);
        if (create.IsResultCorrect())
        {
            // On success the server returns the new account at Result[0] and its password at
            // Result[1].
            if (create.Status == 0)
            {
                if (create.Result != null)
                {
                    string account = create.Result[0].StringValue;
                    string password = create.Result[1].StringValue;

                    // Saving the credentials lets InitialAccount find this account on the next
                    // launch and show the login button instead of the create button.
                    PlayerPrefs.SetString(PlayerPrefsName.Account, account);
                    PlayerPrefs.SetString(PlayerPrefsName.Password, password);
                    PlayerPrefs.SetInt(PlayerPrefsName.Platform, (int)loginPlatform);

                    LoginData.SetLoginData(loginPlatform, account, password);
                    // A Facebook account whose SDK login is not done yet goes through Init first,
                    // and OnFBInitComplete sends the login; every other case logs in at once.
                    if (loginPlatform == LoginPlatform.Facebook && !FacebookManager.IsLogined)
                    {
                        FacebookManager.Init(OnFBInitComplete);
                    }
                    else
                    {
                        yield return CoroutineV2.StartCoroutine(OnLogin());
                    }
                }
                else
                    Debug.LogError("創帳號 : Status = 0 但 Result = Null");
            }
            else
            {
                // A nonzero status shows the code in a network error message; a transport failure,
                // where IsResultCorrect is false, shows nothing here.
                MainControl.ShowNetErrorMsg(string.Format("創帳號失敗，錯誤代碼：{0}", create.Status));
            }
        }
    }

    /// <summary>
    /// 送登入要求
    /// </summary>
    /// <returns></returns>
    private IEnumerator OnLogin()
    {
        // Sends the stored password through ExMd5Sum rather than as stored, together with the
        // client version.
        RID1Request login = new RID1Request(Config.Platform, LoginData.Account, LoginData.Password.ExMd5Sum(), Config.Version);
        yield return NetManager.SendLogin(login);

        if (login.IsResultCorrect())
        {
            if (login.Status == 0)
            {
                if (login.Result != null)
                {
                    yield return CoroutineV2.StartCoroutine(OnLoginResult(login.Result));
                }
                else
                {
                    Debug.LogError("登入 : Status = 0 但 Result = Null");
                }
            }

            else
            {
                string error = "登入失敗 : " + login.Status;

                // Status 11 swaps in a shorter failure text, and status 12 shows the update-client
                // message with Result as a string and then returns without an error dialog; any
                // other code shows "登入失敗 : " followed by the number, for example "登入失敗 : 7".
                switch (login.Status)
                {
                    case 11:
                        error = "登入失敗";
                        break;
                    case 12:
                        CommonMessage.UpdateClientMsg(LoadingData.UpdateClientMsg, (string)login.Result);
                        yield break;
                }

                MainControl.ShowNetErrorMsg(error);
            }
        }
    }

    /// <summary>
    /// 登入回傳結果
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    private IEnumerator OnLoginResult(Json result)
    {
        // Result layout as read here: index 0 is the ssid, 1 the session, 2 the GM flag and 3 an
        // optional long-lived Facebook token.
        if (result[0] != null)
        {
            string ssid = result[0].StringValue;
            if (ssid.ExIsNullOrEmpty())
            {
                MainControl.ShowNetErrorMsg("登入失敗");
            }
            else if (result[1] != null)
            {
                string session = result[1].StringValue;
                // Session ids must be handed to NetManager before any later request in the loading
                // chain.
                NetManager.OnLoginSuccess(ssid, session);

                //進背景中讀取，不影響玩家體驗
                OnClearAll();
                // Reset so that OnLoadEvent counts only the table loads of this run.
                _loadingCount = 0;
                // Steps run one after another: asset manager init, loading page, settings and
                // tables, remaining loading heroes, progress forced to 100, the scene change in
                // _gotoWhere, and finally the first-package UI preloads.
                yield return CoroutineV2.Serial(
                    AssetMgr.Init(),
                    MainControl.Instance.EnumeratorShowLoadingPage(),
                    LoadSetting(),
                    LoadLoadingPlayer(),
                    CoroutineV2.Action(() =>
                    {
                        MainControl.Instance.FullLoadingMask.SetLoadProgress(100);
                    }),
                    _gotoWhere(),
                    LoadFirstPackUI()
                ).Start();

                // Read only after the whole loading chain and the scene change have finished.
                LoginData.IsGmMode = (bool)result[2]; 

                // A returned token is stored and friend data is requested; a Facebook account
                // without one logs in to Facebook again and asks for the token in OnLoginFBResult.
                if ( result[3] != null &&  (string)result[3] != string.Empty )
                {
                    FacebookManager.SetLongLivedToken( (string)result[3] );
                    AskFBFriendData();
                }
                else if ( LoginData.LoginPlatform == LoginPlatform.Facebook )
                {
                    DebugEx.LogWarning("FB 帳號 login 回傳未包含 FB Long Live Token");
                    FacebookManager.ExLogin(OnLoginFBResult );
                }
            }
            else
            {
                DebugEx.LogError("login回傳未包含session");
            }
        }
        else
        {
            DebugEx.LogError("login回傳未包含ssid");
        }
    }

    //---MISC---

    /// <summary>
    /// FB SDK 初始化
    /// </summary>
    private void OnFBInitComplete()
    {
        // Runs once the SDK is ready, with LoginData already filled in by the caller.
        CoroutineV2.StartCoroutine(OnLogin());
    }

    void OnLoginFBResult( bool isSuccess )
    {
        if (isSuccess)
        {
            // A failed Facebook login does nothing here, so no long-lived token is requested.
            CoroutineV2.StartCoroutine( RequestLongLivedToken() );
        }
    }

    public IEnumerator RequestLongLivedToken()
    {
        // Hands the current SDK access token to the server, which returns a long-lived token in
        // Result when Status is 0.
        RID3Request req = new RID3Request(Facebook.Unity.AccessToken.CurrentAccessToken.TokenString);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
                if (req.Status == 0)
                {
                    FacebookManager.SetLongLivedToken( (string)req.Result  );
                    AskFBFriendData();
                    // Resets the progress counter after the token is stored.
                    _loadingCount = 0 ;
                }
                else if (req.Status != 0)
                {
                    string resultError = string.Empty;
                    // Each known status maps to its own message; any other code shows the number
                    // after a generic prefix, and the dialog is always shown.
                    switch (req.Status)
                    {
                        case 11:
                            resultError = "非 Facebook 帳號";
                            break;
                        case 12:
                            resultError = "Facebook Token 錯誤或非此遊戲帳號綁定的 Facebook 帳號";
                            break;
                        case 13:
                            resultError = "Facebook Token 取得失敗";
                            break;
                        default:
                            resultError = "不知名的錯誤代號:" + req.Status;
                            break;
                    }
                    CommonMessage.createOkUI(resultError, null, string.Empty, string.Empty);
                }
             
        }
    }

    private void AskFBFriendData()
    {   
        // Takes the diplomacy UI data object and starts the Facebook friend fetch with an empty
        // completion callback.
        DiplomacyUIData diplomacyUIdata = (DiplomacyUIData)Common.Data.PBDatas.UIDatas.UI(SID.DiplomacyController);
        diplomacyUIdata.FBFriend.StartAskData(() => { });

    } 
    /// <summary>
    /// 測試封包用的
    /// </summary>
    /// <returns></returns>
    IEnumerator TestSend()
    {
        // Sends a bare request 99 and logs the status and result it gets back.
        RID99Request test = new RID99Request();
        yield return NetManager.Send(test);
        if (test == null)
        {
            DebugEx.LogError("RID99 is NULL");
            yield break;
        }
        DebugEx.Log("收到RID99 回傳資料: status:" ,test.Status , "data:" ,test.Result.ToString() );
    }
    #endregion

    #region 測試模式
    public void IsLocation(bool isLocation)
    {
        // Switches the loader's location mode, which Awake sets off.
        LoaderManager.IsLocation = isLocation;
    }

    public void IsPrintLog(bool isPrint)
    {
    }

    public void OnOut(bool isOut)
    {
        // Changing the environment re-points the loader, game server and long-polling hosts right
        // away.
        IsOut = isOut;
        InitializePath();
    }

    public void OnSubmit(bool isSubmit)
    {
        // Same as OnOut, but also refreshes the submit toggles.
        IsSubmit = isSubmit;
        InitializePath();
        UpdateSubmitToggles();
    }

    private void InitializePath()
    {
        // Every manager takes its host from the static path properties, so this must run again
        // whenever IsOut or IsSubmit changes.
        LoaderManager.Initialize(PatchPath);
        NetManager.Initialize(string.Concat(ServerPath, "game.php"), Config.NetMode);
        LongPolling.Initialize(LongPollingServerPath);
    }
    #endregion

    #region 測試登入者
    /// <summary>
    /// 測試角色用
    /// </summary>
    void InitialTestUser()
    {
        // Adds one active clone of TestUserBtn for each name in TestUserName under the panel's
        // scroll content.
        GameObject content = TestUserPanel.transform.ExBindGameObject("ScrollPanel/Content");
        for (int i = 0; i < TestUserName.Length; i++)
        {
            GameObject newCharacter = content.gameObject.ExAddChild(TestUserBtn);
            newCharacter.SetActive(true);
            newCharacter.transform.ExBindComponent<Text>("Groups/Text").text = TestUserName[i];
        }
    }

    /// <summary>
    /// 測試角色用
    /// </summary>
    void InitialTestUserSec()
    {
        GameObject content = TestUserPanel2.transform.ExBindGameObject("ScrollPanel/Content");
        // Second panel gets forty buttons labelled test1 to test40, which OnLoginTestUser accepts
        // through the "test" prefix.
        for (int i = 1; i <= 40; i++)
        {
            GameObject newCharacter = content.gameObject.ExAddChild(TestUserBtn);
            newCharacter.SetActive(true);
            newCharacter.transform.ExBindComponent<Text>("Groups/Text").text = "test" + i;
        }
    }

    public void OnLoginTestUser(GameObject btn)
    {
        // Account name comes from the clicked button's label, so buttons from both test panels
        // share this handler.
        string account = btn.transform.ExBindComponent<Text>("Groups/Text").text;

        string pwd;
        switch (account)
        {
            case "QA01":
            case "QA02":
            case "QA03":
            case "QA04":
            case "QA05":
            case "QA22":
            case "QA06":
            case "QA07":
            case "QA08":
            case "QA12":
            case "QA09":
            case "QA10":
            case "QA11":
            case "QA13":
            case "QA20":
            case "QA16":
            case "QA18":
            case "QA19":
            case "QA15":
            case "QA17":
            case "QA21":
            case "QA14":
            case "QA24":
            case "QA23":
            case "QA25":
            case "QA26":
            case "QA27":
            case "QA28":
            case "QA29":
            case "QA30":
            case "QA31":
            case "QA32":
            case "QA33":
            case "QA34":
            case "QA35":
            case "QA36":
            case "QA37":
            case "QA38":
            case "QA39":
            case "QA40":
            case "測試甲":
            case "測試乙":
                // Every listed QA name and both Chinese test names use the same test password.
                pwd = "TEST_PASSWORD"; break;
            default:
                if (account.Substring(0, 4) == "test")
                {
                    pwd = "TEST_PASSWORD"; break;
                }
                throw new System.NotSupportedException("未定義的名稱:" + name);
        }

        // Test users always log in as Guest, through the same path as the normal login button.
        LoginData.SetLoginData(LoginPlatform.Guest, account, pwd);
        CoroutineV2.StartCoroutine(RunLoginProcess());
    }

    public void OnShowTestUserPanel()
    {
        TestUserPanel.SetActive(true);
    }

    public void OnHideTestUserPanel()
    {
        TestUserPanel.SetActive(false);
    }

    public void OnShowTestUserPanelSec()
    {
        TestUserPanel2.SetActive(true);
    }

    public void OnHideTestUserPanelSec()
    {
        TestUserPanel2.SetActive(false);
    }

    #endregion

    #region 清除資料
    /// <summary>
    /// 清除快取
    /// </summary>
    public void CleanCache()
    {
        // After confirmation, clears Unity's download cache and runs account setup again; stored
        // credentials are kept.
        CommonMessage.createYesNoUI("檔案修復將重新下載所有資料，\n請問確定要修復嗎？", x =>
        {
            Caching.CleanCache();
            InitialAccount();
        });
    }

    public void CleanBundle()
    {
        // Flags the cache for clearing at the next login, then deletes all PlayerPrefs, so
        // InitialAccount finds no account and the create button is shown.
        _cleanBundle = true;

        LoginData.ClearAccount();
        PlayerPrefs.DeleteAll();

        InitialAccount();
    }

    void OnClearAll()
    {
        // Called from OnLoginResult once the login has succeeded; the cache is cleared only if
        // CleanBundle ran earlier in this session.
        if(_cleanBundle)
        {
            Caching.CleanCache();
        }
    }

    #endregion

    #region 登入監聽事件

    IEnumerator LoadLoginMessage(LoadRequest request, Action<WWWRequest> completeCallback, Action<WWWRequest> failloadCallback)
    {
        string path = PatchPath + request.FileName;
        // Version -1 appends the current time in whole seconds (DateTime ticks divided by ticks
        // per second), so each download asks for a new URL; any other version is appended as
        // given.
        if (request.Ver == -1)
            path += "?v=" + DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
        else
            path += "?v=" + request.Ver;

        WWWRequest wwwReq = new WWWRequest(path);
        wwwReq.CompleteCallback += completeCallback;
        wwwReq.FailCallback += failloadCallback;

        // The callbacks run from inside the request; afterwards Data is copied onto the
        // LoadRequest so callers can check it for null to see whether the download failed.
        yield return wwwReq.Start();
        request.Data = wwwReq.Data;
    }

    void CompleteLoadStatusSetting(WWWRequest req)
    {
        _loginStatus = Json.Parse(req.Data.text);
    }

    void CompleteLoadMessage(WWWRequest req)
    {
        _loginMessage = Json.Parse(req.Data.text);
    }

    void CompleteLoadInitData(WWWRequest req)
    {
        // Stores the loading tips data, then checks whether this client version is listed as a
        // submit version.
        LoadingData.SetData(Json.Parse(req.Data.text));

        // 試送審環境是否有開啟
        foreach (KeyValuePair<string, Json> item in LoadingData.SubmitVersion)
        {
            // A matching version switches to the submit environment and re-points all hosts before
            // any login request is sent.
            if ((string)item.Value == Config.Version)
            {
                IsSubmit = true;
                InitializePath();
                break;
            }
        }
        UpdateSubmitToggles();
        UpdateOutToggles();
    }

    void FailLoadStatusSetting(WWWRequest req)
    {
        // Retrying calls InitialSettingStatus again, and since _loginStatus is still null it
        // downloads the status file again.
        CommonMessage.createOkUI("網路連線狀態不穩定，\n請確認網路狀態後再次進行連線。", x => { CoroutineV2.StartCoroutine(InitialSettingStatus()); }, "確認", "確定");
    }

    void FailLoad(WWWRequest req)
    {
        // Retrying runs InitialAccount, which starts StartLoadInitData again from the first
        // missing file.
        CommonMessage.createOkUI("網路連線狀態不穩定，\n請確認網路狀態後再次進行連線。", x => { InitialAccount(); }, "確認", "確定");
    }

    void ReadyToCreateAccount()
    {
        // Hides the loading mask and shows the create-account buttons.
        MainControl.Instance.HideLoadingMask();
        CreateBtn.ForEach(x => x.gameObject.SetActive(true));
    }

    IEnumerator CheckRules(LoginPlatform platform)
    {
        // Remembers the platform so OnClickRulesOK knows which account to create.
        _loginPlatfrom = platform;
        TxRuleContent.gameObject.SetActive(false);
        ObjRule.SetActive(true);
        TxRuleTitle.text = (string)_loginMessage[3];
        TxRuleContent.text = (string)_loginMessage[4];
        // Rules text stays hidden for 0.3 seconds; then the content is moved to a fixed x of -320
        // and the text is shown.
        yield return new WaitForSeconds(0.3f);
        ObjRuleContent.transform.localPosition = new Vector3(-320, 0);
        TxRuleContent.gameObject.SetActive(true);
    }

    public void OnClickRulesOK()
    {
        ObjRule.SetActive(false);
        // Hides the create buttons so the same account cannot be requested twice while creation
        // runs.
        CreateBtn.ForEach(x => x.gameObject.SetActive(false));
        CoroutineV2.StartCoroutine(RunCreateProcess(_loginPlatfrom));
    }

    public void OnClickRulesCancel()
    {
        ObjRule.SetActive(false);
    }

    private void OnLoginSuccessful(bool isSuccess)
    {
        if (isSuccess)
        {
            DebugEx.Log("Login was successful");
            // Creation with the Facebook access token and hiding the loading mask are started
            // together.
            CoroutineV2.Parallel(OnCreateAccount(LoginPlatform.Facebook, FacebookManager.CurrentAccessToken),
                     CoroutineV2.Action(MainControl.Instance.HideLoadingMask)).Start();

            string queryEmail = "me?fields=email";
            // Asks the Graph API for the email; the result is handled in UpdateFacebookName.
            FacebookManager.API(queryEmail, Facebook.Unity.HttpMethod.GET, UpdateFacebookName);
        }
        else
        {
            CommonMessage.createOkUI("Facebook 帳號登入失敗", x => { InitialAccount(); }, "登入失敗");
            MainControl.Instance.HideLoadingMask();
        }
    }

    private void UpdateFacebookName(Facebook.Unity.IGraphResult obj)
    {
        DebugEx.Log("FB name result = " + obj.ToString());
        if (obj.ResultDictionary.ContainsKey("id"))
        {
            // Only a response that has an id is used; a missing email is stored as an empty
            // string.
            string email = !obj.ResultDictionary.ContainsKey("email") ? string.Empty : (string)obj.ResultDictionary["email"];
            FacebookManager.SetEmail(email);
        }
    }

    void OnLoadEvent(LoadEvent evt)
    {
        // Load events are ignored until GameSettings.Instance exists, because the table count
        // comes from it.
        if (GameSettings.Instance == null) { return; }

        if (evt.EvtType.Equals(LoadEventType.EVENT_TYPE_LOAD_COMPLETE))
        {
            _loadingCount++;

            int maxValue = GameSettings.Instance.Tables.Count();
            if (_loadingCount <= maxValue)
            {
                // Table loads fill the bar up to 70 percent, for example 7 of 35 tables gives 7 /
                // 35 * 70 = 14; the remaining part is set to 100 by OnLoginResult once loading
                // ends.
                int progress = (int)(_loadingCount / (float)maxValue * 70);
                MainControl.Instance.FullLoadingMask.SetLoadProgress(progress);
            }
        }
    }
    #endregion

    #region 讀取Loading表單
    IEnumerator StartLoadInitData()
    {
        TxLoadingFirstData.gameObject.SetActive(true);

        // Messages are downloaded only for a player with no stored account and only once; a failed
        // download ends the routine and leaves it to FailLoad's retry.
        if (LoginData.Account.ExIsNullOrEmpty() && _loginMessage == null)
        {
            //---Messages---
            LoadRequest loadMessageReq = new LoadRequest(LoadType.Download, "login_messages.txt", -1);
            yield return CoroutineV2.StartCoroutine(LoadLoginMessage(loadMessageReq, CompleteLoadMessage, FailLoad));
            if (loadMessageReq.Data == null) { yield break; }
        }

        // Loading data is downloaded only the first time; when heroes are already loaded, only the
        // toggles are refreshed.
        if (LoadingData.Heros == null) //平常是需要判定是否為外版送審
        {
            LoadRequest loadInitDataReq = new LoadRequest(LoadType.Download, "loading_tip.txt", -1);
            yield return CoroutineV2.StartCoroutine(LoadLoginMessage(loadInitDataReq, CompleteLoadInitData, FailLoad));
            if (loadInitDataReq.Data == null) { yield break; }
        }
        else
        {
            UpdateSubmitToggles();
            UpdateOutToggles();
        }

        //下載角色圖片
        yield return CoroutineV2.StartCoroutine(LoadDefaultPlayerCard());

        // Runs after the buttons have been chosen; OpenVideo itself checks whether the video offer
        // applies.
        OpenVideo();
    }

    IEnumerator LoadDefaultPlayerCard()
    {
        //預設是要看角色
        bool isDefaultPlayer = true;

        //取得登入的角色圖
        int defaultPlayerIndex = LoadingData.GetRandIndex(TAB_PLAYER, isDefaultPlayer);
        // If no hero can be picked, the routine ends here, and CompleteDefaultPlayerCard does not
        // run.
        if (defaultPlayerIndex == -1)
        {
            yield break;
        }

        yield return LoadLoadingPlayerCard(LoadingData.Heros[defaultPlayerIndex]).Single().Start();
        CompleteDefaultPlayerCard();
    }

    void CompleteDefaultPlayerCard()
    {
        // Offline mode always counts as having an account; online, the account held in LoginData
        // decides.
        if (Config.NetMode == NetModeType.Offline)
        {
            FinishInitData(true);
        }
        else
        {
            FinishInitData(!LoginData.Account.ExIsNullOrEmpty());
        }
    }

    IEnumerator LoadLoadingPlayerCard(LoadingHero loadingHero)
    {
        const PlayerKind kind = PlayerKind.HERO;
        yield return CoroutineV2.Serial(
            PlayerImageMethod.PreloadImage(PlayerImageSize.Big, loadingHero.Attribute, kind, loadingHero.PicIndex, loadingHero.Version),
            PlayerImageMethod.PreloadDoll(loadingHero.Attribute, kind, loadingHero.PicIndex, loadingHero.Version, StorageType.WeakSave)
        ).Start();
        // Marked as loaded so LoadLoadingPlayer does not load this hero's big image and doll
        // again.
        loadingHero.IsLoaded = true;
    }

    void FinishInitData(bool hasAccount)
    {
        TxLoadingFirstData.gameObject.SetActive(false);

        if (hasAccount)
        {
            // A stored account shows the login buttons; otherwise ReadyToCreateAccount shows the
            // create buttons.
            LoginBtn.ForEach(x => x.gameObject.SetActive(true));
        }
        else
        {
            ReadyToCreateAccount();
        }

        //允許畫面關閉後的監聽事件
        LoadEvent.AddCallback(OnLoadEvent);
    }

    IEnumerator LoadLoadingPlayer()
    {
        //下載角色圖片
        List<LoadingHero> heros = LoadingData.Heros.ToList();
        heros.RemoveAll(x => x.IsLoaded);
        List<IEnumerator> enumerators = new List<IEnumerator>(); 
        for (int i = 0; i < heros.Count; i++)
        {
            LoadingHero hero = heros[i];
            enumerators.Add(LoadLoadingPlayerCard(hero));
        }

        // Passes the loader for every remaining hero, together with the value 10, to
        // MultipleCoroutine.
        yield return MultipleCoroutine(10, enumerators.ToArray());
    }

    #endregion


    #region Toggles

    private void UpdateSubmitToggles()
    {
    }

    private void UpdateOutToggles()
    {
    }
    #endregion
}
