/*
 * Drives the main menu stage, which hosts one sub screen at a time under Canvas/SubUI. ShowTheme
 * is the static entry point: it either reshows this stage or loads its scene, passing the target
 * SID. ShowStage or GoToUI then ends the current sub stage and routes the SID through
 * GetUIIEnumerator to a Go method. Each Go method funnels into GoUI, which hides the other sub
 * stages, sets the bottom panel, adds the new stage and updates the buttons and tip icons. A
 * static queue of return targets carries redirects across scene changes, and callbacks registered
 * while enabled keep the shine light, cross countdown and red dots current.
 */
using Assets.Common.Scripts;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.RPC;
using Assets.Main.Scripts;
using Common.Audio;
using static Common.Data.PBDatas;
using Common.Settings;
using DG.Tweening;
using Engine.Net;
using Engine.Stage;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuController : BaseStage
{
    [HeavyDutyInspector.Comment("主介面-主MENU按鈕", CommentType.Info, 0)]
    public GameObject MainMenuBtn;

    [HeavyDutyInspector.Comment("主介面-主城按鈕", CommentType.Info, 0)]
    public GameObject MainCastleBtn;

	[HeavyDutyInspector.Comment("天梯倒數UI", CommentType.Info, 0)]
    public MainCrossCount CrossCountObj;

    [HeavyDutyInspector.Comment("掠奪倒數UI", CommentType.Info, 0)]
    public MainRobCount RobCountObj;

    public GameObject MainPageButton;
    public Animator MainPageButtonLight;
    public GameObject ObjMainPageButtonLight;

    [HeavyDutyInspector.Comment("主按鈕 - 主城TIP ICON", CommentType.Info, 0)]
    public GameObject TipCity;
    [HeavyDutyInspector.Comment("主按鈕 - 對戰TIP ICON", CommentType.Info, 0)]
    public GameObject TipFight;
    [HeavyDutyInspector.Comment("主按鈕 - 聯盟TIP ICON", CommentType.Info, 0)]
    public GameObject TipAlliance;

    private GameObject _tutorialUI;

    /// <summary>
    /// Return targets read from the front by ShowStage. It is static, so it outlives scene changes.
    /// For AddtoLastScene(CityController) on an empty list it holds [NONE, CityController]. The
    /// next ShowStage drops NONE and keeps its own target, and the one after that goes to
    /// CityController.
    /// </summary>
    public static List<SID> LastSceneQueue = new List<SID>();

    private void OnEnable()
    {
        // Without a server connection no callbacks are added; OnDisable checks the same condition
        // before removing them.
        if (!NetManager.IsConnectToServer()) return;
        //刷新日常任務
        DailyTaskData.DailyInfoEvent.DispatchCallback(Common.GameDatas.DailyTaskEvenType.Update_Flag, null);
        //註冊添加要更新通知設定
        MainMenuData.Event.AddCallback(Common.Data.MainMenuEventType.SHINE, CheckShineMainPageButton);
        // SHINE and STOP_SHINE share one handler, which reads MainMenuData.MainPageBtnShine rather
        // than telling the two events apart.
        MainMenuData.Event.AddCallback(Common.Data.MainMenuEventType.STOP_SHINE, CheckShineMainPageButton);

        MainMenuData.Event.AddCallback(Common.Data.MainMenuEventType.CROSS_BATTLE_COUNT, UpdateCrossType);

        //註冊通知更新紅點顯示
        UpdateData.ReportInfoEvent.AddCallback(Common.Data.ReportInfoType.City, UpdateReportInfo);
    }

    private void OnDisable()
    {
        if (!NetManager.IsConnectToServer()) return;
        //註銷添加要更新通知設定
        MainMenuData.Event.RemoveCallback(Common.Data.MainMenuEventType.SHINE, CheckShineMainPageButton);
        MainMenuData.Event.RemoveCallback(Common.Data.MainMenuEventType.STOP_SHINE, CheckShineMainPageButton);

        //註銷通知更新紅點顯示
        UpdateData.ReportInfoEvent.RemoveCallback(Common.Data.ReportInfoType.City, UpdateReportInfo);

        MainMenuData.Event.RemoveCallback(Common.Data.MainMenuEventType.CROSS_BATTLE_COUNT, UpdateCrossType);
    }

    /// <summary>
    /// Any CROSS_BATTLE_COUNT event restarts the cross countdown through Init; the event arguments
    /// are ignored.
    /// </summary>
    private void UpdateCrossType(object[] param = null)
    {
        CrossCountObj.Init();
    }

    /// <summary>
    /// The light is forced off while the map or main screen is the target. Any other target
    /// re-reads the shine flag by passing null, which CheckShineMainPageButton always acts on.
    /// </summary>
    private void CheckMainPageShine(SID sid)
    {
        if (sid == SID.MapController || sid == SID.MainController)
        {
            MainPageButtonLight.enabled = false;
            ObjMainPageButtonLight.SetActive(false);
        }
        else
            CheckShineMainPageButton(null);
    }

    private void CheckShineMainPageButton(object[] param = null)
    {
        // A null param always applies the flag. An event param applies it only when it has at
        // least two items and the second is true, so an argument pair ending in false leaves the
        // light as it was.
        if (param == null || (param != null && param.Length >= 2 && (bool)param[1]))
        {
            MainPageButtonLight.enabled = MainMenuData.MainPageBtnShine;
            // The child light object follows the animator's enabled state.
            ObjMainPageButtonLight.SetActive(MainPageButtonLight.enabled);
        }
    }

    public void OnClickMainBtn()
    {
        // Does nothing while the map is already the sub UI. Otherwise UI data is reset and GoMain
        // clears the return queue and shows the map theme.
        if (PBStage.SubUISID == SID.MapController) return;
        UIDatas.ResetAllInUIData();
        CoroutineV2.StartCoroutine(GoMain());
    }

    public void OnClickSettingBtn()
    {
        //Show GameSettings Panel
        SettingPanel.Show();
    }

    public void OnLongPressSettingBtn()
    {
        //Only in GM mode
        if(LoginData.IsGmMode)
        {
            ToolPanel.Show();
        }
    }

    public void ShowMaskForRestoreBunddle()
    {
    }

    /// <summary>
    /// Set only by ChangeMainSubStage. RestoreStage reads it, but every path there goes to GoMain.
    /// </summary>
    public static SID LsetSceneFromMain
    {
        get;
        private set;
    }

	public static void AddtoLastScene(SID sid)
    {
        // NONE goes in front of sid, so the show that follows consumes the NONE and keeps its own
        // target, and sid is used on the show after that.
        LastSceneQueue.Insert(0, SID.NONE);
        LastSceneQueue.Insert(1, sid);
    }

	/// <summary>
	/// Searches the scene for an object named MainMenuController, not this instance, and returns
	/// the MainCrossCount on its ContingDown child, or null when either is missing. Each access
	/// repeats the scene search.
	/// </summary>
	public static MainCrossCount CrossCountUI
	{
		get
		{
			if (GameObject.Find("MainMenuController") != null && GameObject.Find("MainMenuController").transform.FindChild("ContingDown") != null)
			{
				return GameObject.Find("MainMenuController").transform.FindChild("ContingDown").transform.GetComponent<MainCrossCount>();
			}else
			return null;
		}
	}

	public Vector3 MainContentPosition
	{
		get
		{
			// The ScrollBackground/content child is looked up by path on every get and set.
			return transform.ExBindTransform("ScrollBackground/content").localPosition;
		}
		set
		{
			transform.ExBindTransform("ScrollBackground/content").localPosition = value;
		}

	}

    public void ChangeMainSubStage(SID subSid)
    {
        LsetSceneFromMain = subSid;
    }

    /// <summary>
    /// Clears the stage stack so this stage starts a fresh stack, sets up notifications and ads,
    /// and hooks the pause and restore handlers that EndStage removes. RPC connects only if it is
    /// not already connected.
    /// </summary>
    public override void AwakeStage()
    {        
        Engine.Stage.StageManager.ClearStageStack();
        LocalNotificationManager.Init();
        PBAds.Init();

        ApplicationEx.OnAppPause += WhenAppPasue;
        ApplicationEx.OnAppRestore += WhenAppRestore;

        if (!RPCManagerEx.IsConnected)
            RPCManagerEx.Connect();
    }

    private void WhenAppPasue()
    {
        Debug.Log("Main APP Pasue");
    }

    private void WhenAppRestore()
    {
        Debug.Log("Main APP Restore");
        if (NetManager.IsConnectToServer())
        {
        }
            
    }

    public static IEnumerator ClearLastScene()
    {
        LastSceneQueue.Clear();
        yield break;
    }

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        // A null param leaves NONE, which GetUIIEnumerator sends to GoMain through its default
        // branch.
        SID targetStage = SID.NONE;
        if (param != null)
        {
            targetStage = (SID)param[0];
		}

        // Unless the tutorial is still needed, a non-NONE entry at the front of LastSceneQueue
        // overrides param[0]. The front entry is removed either way, so each show consumes one
        // entry; during the tutorial the queue is left untouched.
        if (UserData.NeedTutorialStep == false && LastSceneQueue.Count > 0)
        {
            if (LastSceneQueue[0] != SID.NONE)
            {
                targetStage = LastSceneQueue[0];
            }
            LastSceneQueue.RemoveAt(0);
        }
                
        // The current sub stage is ended first. The redirect is started, not awaited, from its
        // callback, so the loading page is hidden once CheckEndStage finishes.
        yield return CoroutineV2.StartCoroutine(PBStage.CheckEndStage(PBStage.SubUISID, () =>
            {
                CoroutineV2.StartCoroutine(GetUIIEnumerator(targetStage));//最後一件事：執行要導轉的場景
            }));

        CoroutineV2.StartCoroutine(MainControl.Instance.EnumeratorHideLoadingPage());
    }

    public void GoToUI(SID sid)
    {
        // A request for the current sub stage is ignored, except for the Jigsaw screen, which
        // ExceptSID lets reopen.
        if (PBStage.SubUISID == sid && ExceptSID(sid)) return;
        UIDatas.ResetAllInUIData();
        // Clearing the return queue first means no earlier queued target can redirect a later
        // ShowStage.
        CoroutineV2.Serial(ClearLastScene(), PBStage.CheckEndStage(PBStage.SubUISID, () =>
            {
                CoroutineV2.StartCoroutine(GetUIIEnumerator(sid));//最後一件事：執行要導轉的場景
            })).Start();
    }

    private bool ExceptSID(SID sid)
    {
        if (sid == SID.JigsawController)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Updates the shine light for the target, then maps each SID to its Go method. Unlisted SIDs,
    /// including NONE, fall back to GoMain. The enumerator is returned unstarted, and callers start
    /// it.
    /// </summary>
    private IEnumerator GetUIIEnumerator(SID sid)
    {
        CheckMainPageShine(sid);

        switch (sid)
        {
            case SID.MainController:
                return GoMain();
            case SID.CityController:
                return GoCity();
            case SID.TeamController:
                return GoTeam();
            case SID.DiplomacyMenuController:
                return GoDiaplomacyMenu();
            case SID.FightMenuController:
                return GoFightMenu();
            case SID.PalaceMenuController:
                return GoPalaceMenu();

            case SID.EditController:
                return GoEdit();
            case SID.EnhanceController:
                return GoEnhance();
            case SID.FireController:
                return GoFire();
            case SID.GrantController:
                return GoGrant();
            case SID.PlayerListController:
                return GoPlayerList();
            case SID.EvolutionController:
                return GoEvolution();

            case SID.CardPackController:
                return GoCardPack();
            case SID.DevelopController:
                return GoDevelop();
            case SID.CitadelController:
                return GoCitadel();
            case SID.MapController:
                return GoMap();
            case SID.BattleController:
                return GoPVP();
            case SID.MarketController:
                return GoMarket();
            case SID.MarketDepositController:
                return GoIAP();
            case SID.OfficeController:
                return GoOffice();
            case SID.JigsawController:
                return GoJigsaw();
            case SID.BattleReadyController:
                return GoBattleReady();
            case SID.TechnologyController:
                return GoTechnology();
            case SID.CrossController:
                return GoCross();

            case SID.DiplomacyController:
                return GoDiplomacy();

            case SID.CollectionController:
                return GoCollection();

            case SID.MailController:
                return GoMail();
            case SID.RobController:
                return GoRob();
            case SID.TimelineController:
                return GoTimeline();
            case SID.HeroExchangeController:
                return GoHeroExchange();

            case SID.AllianceController:
                return GoAlliance();

            default:
                return GoMain();
        }
    }

    public override IEnumerator RestoreStage(SID fromSid , params object[] param)
    {
        // Both switches have only default branches, so restoring always runs GoMain, whatever
        // LsetSceneFromMain and fromSid hold.
        SID lastSubStage = LsetSceneFromMain;
        switch (lastSubStage)
        {
            default:
                switch(fromSid)
                {
                    default:
                        yield return CoroutineV2.StartCoroutine(GoMain());
                        break;
                }
  
                break;
        }
    }
    public override void EndStage()
    {
        ApplicationEx.OnAppPause -= WhenAppPasue;
        ApplicationEx.OnAppRestore -= WhenAppRestore;
    }

    public override IEnumerator HideStage()
    {
        yield break;
    }
    /// <summary>
    /// 換到主介面
    /// </summary>
    /// <returns></returns>
    public static IEnumerator Show()
    {
        // Inside the main menu scene the MapController stage is shown directly; from any other
        // scene the scene is exchanged to MapController.
        if (StageManager.GetNowSceneSID.Equals(SID.MainMenuController))
        {
            yield return CoroutineV2.StartCoroutine(StageManager.ShowStage(SID.MapController, null));
        }else
        yield return CoroutineV2.Serial(PBStage.ExChangeScene(SID.MapController)).Start();
    }

    /// <summary>
    /// 換到主題介面
    /// </summary>
    /// <param name="sid"> 要切換的主題sid </param>
    /// <param name="param"></param>
    /// <returns></returns>
    public static IEnumerator ShowTheme(SID sid, params object[] param)
    {
        // ShowTheme(sid) passes an empty array: it means no param, as null does.
        if (param != null && param.Length == 0) param = null;
        // A locked system stops here with a message box, before any logging or stage change.
        if (UpdateData.CheckingSystemUnlockYet(sid) == false)
        {
            CommonMessage.createOkUI("等級不足, 尚未開放", null);
            yield break;
        }
        MainControl.Instance.SendLogScreen(sid.ToString());
        // Both branches pass { sid, param }, and ShowStage reads sid from param[0]. In the main
        // menu scene the stage is reshown; elsewhere the scene is changed.
        if  (StageManager.GetNowSceneSID == SID.MainMenuController)
        {
            if (param != null)
            {
                // AddtoLastScene puts NONE ahead of this SID, so the show just below keeps sid as
                // its target, and this SID is used on a later show.
                AddtoLastScene((SID)param[0]);//param[0] 可能是主介面之後要回到的Stage
            }
            yield return CoroutineV2.StartCoroutine(StageManager.ShowStage(SID.MainMenuController, new object[] { sid, param }));
        }
        else
        {
            // param[0] is compared as an int. When it equals BattleReadyController, the loading
            // page is shown before the scene change, in series.
            if (param != null && (int)param[0] == (int)SID.BattleReadyController)
            {
                yield return CoroutineV2.Serial(MainControl.Instance.EnumeratorShowLoadingPage(),
                    PBStage.ExChangeScene(SID.MainMenuController, new object[] { sid, param })).Start();
            }else
            yield return CoroutineV2.StartCoroutine(PBStage.ExChangeScene(SID.MainMenuController, new object[] { sid, param }));
        }
    }

    private static bool CheckingSystemLock(SID goSid)
    {
        switch (goSid)
        {
            case SID.HeroExchangeController:
                return false;

            case SID.CollectionController:
                return false;

            case SID.MarketController:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Builds a hide coroutine for every listed sub stage except ignoreSid and returns them as one
    /// parallel enumerator, so GoUI waits for all hides to finish before adding the new stage.
    /// </summary>
    private IEnumerator HideAllStageInMainMenu(SID ignoreSid = SID.NONE)
    {
        SID[] sids ={
                    SID.MainController       ,  			
                    SID.CityController,		
                    SID.TeamController,		
                    SID.DiplomacyMenuController,			
                    SID.FightMenuController,
				    SID.EditController,		
				    SID.EnhanceController,	
				    SID.FireController,		
				    SID.GrantController,	
                    SID.PlayerListController,		
                    SID.EvolutionController,
                    SID.CardPackController,	
				    SID.DevelopController,	
				    SID.CitadelController,		
                    SID.OfficeController,			
                    SID.MapController,
                    SID.MarketController,
                    SID.TechnologyController,
                    SID.JigsawController,
                    SID.BattleReadyController,
                    SID.MailController,
                    SID.CrossController,
                    SID.DiplomacyController,
                    SID.CollectionController,
                    SID.MailController,
                    SID.RobController,
                    SID.TimelineController,
                    SID.PalaceMenuController,	
                    SID.HeroExchangeController,
                    SID.AllianceController,
                    SID.MarketDepositController
                    };

        List<IEnumerator> enumerators = new List<IEnumerator>();
        for (int i = 0; i < sids.Length; i++)
        {
            if(ignoreSid != sids[i])
                enumerators.Add(Engine.Stage.StageManager.HideStage(sids[i]));            
        }

        return CoroutineV2.Parallel(enumerators.ToArray());
    }

    #region 主介面內各功能
    public IEnumerator GoMain()
    {
        // Runs in series: the return queue is cleared before ShowTheme for the map starts.
        yield return CoroutineV2.Serial(ClearLastScene(), ShowTheme(SID.MapController)).Start();
    }

    public IEnumerator GoCity()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.CityController, AudioID.NONE));
    }

    public IEnumerator GoTeam()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.TeamController, AudioID.NONE));
    }

    public IEnumerator GoDiaplomacyMenu()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.DiplomacyMenuController, AudioID.NONE));
    }

    public IEnumerator GoFightMenu()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.FightMenuController, AudioID.NONE));
    }

    public IEnumerator GoPalaceMenu()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.PalaceMenuController, AudioID.NONE));
    }

    public IEnumerator GoEdit()
    {
        // Edit, Citadel and Diplomacy receive the current SubUISID as their param. It is read
        // before GoUI changes it, so it names the screen being left.
        yield return CoroutineV2.StartCoroutine(GoUI(SID.EditController, AudioID.NONE, new object[] { PBStage.SubUISID }));
    }

    public IEnumerator GoEnhance()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.EnhanceController, AudioID.NONE));
    }

    public IEnumerator GoFire()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.FireController, AudioID.NONE));
    }

    public IEnumerator GoGrant()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.GrantController, AudioID.NONE));
    }

    public IEnumerator GoPlayerList()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.PlayerListController, AudioID.NONE));
    }

    public IEnumerator GoEvolution()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.EvolutionController, AudioID.NONE));
    }

    public IEnumerator GoCardPack()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.CardPackController, AudioID.NONE));
    }

    public IEnumerator GoDevelop()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.DevelopController, AudioID.NONE));
    }

    public IEnumerator GoCitadel()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.CitadelController, AudioID.NONE, new object[] { PBStage.SubUISID }));
    }

    public IEnumerator GoMap()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.MapController, AudioID.NONE));
    }

    public IEnumerator GoPVP()
    {
        // BattleController is routed here, and this returns at once without changing the stage.
        yield break;
    }

    public IEnumerator GoOffice()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.OfficeController, AudioID.NONE));
    }

    public IEnumerator GoDiplomacy()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.DiplomacyController, AudioID.NONE, new object[] { PBStage.SubUISID }));
    }

    public IEnumerator GoCollection()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.CollectionController, AudioID.NONE));
    }

    public IEnumerator GoRob()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.RobController, AudioID.NONE));
    }



    public IEnumerator GoMarket()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.MarketController, AudioID.NONE));
    }

    public IEnumerator GoIAP()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.MarketDepositController, AudioID.NONE));
    }

    public IEnumerator GoJigsaw()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.JigsawController, AudioID.NONE));
    }

    public IEnumerator GoBattleReady()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.BattleReadyController, AudioID.NONE));
    }

    public IEnumerator GoTechnology()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.TechnologyController, AudioID.NONE));
    }

    public IEnumerator GoCross()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.CrossController, AudioID.NONE));
    }

    public IEnumerator GoMail()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.MailController, AudioID.NONE));
    }


    public IEnumerator GoTimeline()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.TimelineController, AudioID.NONE));
    }

    public IEnumerator GoHeroExchange()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.HeroExchangeController, AudioID.NONE));
    }

    public IEnumerator GoAlliance()
    {
        yield return CoroutineV2.StartCoroutine(GoUI(SID.AllianceController, AudioID.NONE));
    }
    #endregion

    /// <summary>
    /// 切換到主介面內的子介面
    /// </summary>
    /// <param name="sid">Stage ID</param>
    /// <param name="aid">Audio ID</param>
    /// <param name="param">params</param>
    /// <returns></returns>
    public IEnumerator GoUI(SID sid, AudioID aid = AudioID.NONE, object[] param = null)
    {
        // A mask covers the whole switch. Other stages are hidden before the bottom panel is set
        // and the new stage is added under Canvas/SubUI. SubUISID changes only after the add
        // finishes, so checks made during the switch still see the old screen.
        MainControl.Instance.ShowNormalMask();

        var SubUI = GameObject.Find("Canvas/SubUI").gameObject;

        yield return CoroutineV2.StartCoroutine(HideAllStageInMainMenu(sid));
        GetBottomPanelDisplay(sid);
        yield return CoroutineV2.StartCoroutine(StageManager.AddStage(SubUI, sid, param, true));
        CheckMainBtnDisplay(sid);
        PBStage.SubUISID = sid;

        // On the map, any earlier tutorial finger is destroyed first. While the tutorial is needed
        // a new one is made for the step after TutorialId, for example step 4 when TutorialId is
        // 3; otherwise MapController.PopActivity runs instead.
        if (sid == SID.MapController) // Show Tutorial Finger
        {
            if (_tutorialUI != null) GameObject.Destroy(_tutorialUI);
            if (UserData.NeedTutorialStep == true)
            {
                _tutorialUI = GuideUI.addObject(MainControl.NowCanvas, (int)UserData.TutorialId + 1);
            }
            else
            {
                MapController.PopActivity();
            }
        }        

        MainControl.Instance.HideNormalMask();

        // Audio plays only after the mask is hidden and only for a real id; every Go method here
        // passes NONE.
        if (aid != AudioID.NONE)
            Common.Audio.PBAudio.Play(aid);
    }

    private void CheckMainBtnDisplay(SID sid)
    {
        // On the map the castle button shows and the main menu button hides; on every other screen
        // it is the reverse.
        MainMenuBtn.SetActive(sid != SID.MapController);
        MainCastleBtn.SetActive(sid == SID.MapController);

        // The city tip shows only on the map and once CityBtn reports unlocked. The fight and
        // alliance tips follow UpdateData on every screen.
        if (sid == SID.MapController && CityBtn.UnLockYet == true)
            TipCity.SetActive(UpdateData.MainCityOn);
        else
            TipCity.SetActive(false);

        TipFight.SetActive(UpdateData.MainFightOn);
        TipAlliance.SetActive(UpdateData.MainAllianceOn);
    }

    private void GetBottomPanelDisplay(SID sid)
    {
        // The panel is found by scene path on every call, so a missing MainMenuController or
        // BottomPanel object throws here.
        GameObject bottomPanel = GameObject.Find("MainMenuController").transform.FindChild("BottomPanel").gameObject;

        // The listed detail screens hide the bottom panel. Every other SID, such as the map or the
        // city, team, fight, diplomacy and palace menus, shows it.
        switch (sid)
        {
            case SID.EditController:
            case SID.EnhanceController:
            case SID.GrantController:
            case SID.FireController:
            case SID.EvolutionController:
            case SID.PlayerListController:
            case SID.CardPackController:
            case SID.DevelopController:
            case SID.CitadelController:
            case SID.OfficeController:
            case SID.MarketController:
            case SID.JigsawController:
            case SID.TechnologyController:
            case SID.BattleReadyController:
            case SID.MailController:
            case SID.CrossController:
            case SID.DiplomacyController:
            case SID.CollectionController:
            case SID.HeroExchangeController:
            case SID.RobController:
            case SID.TimelineController:
            case SID.AllianceController:
            case SID.MarketDepositController:
                bottomPanel.SetActive(false);
                break;
            default:
                bottomPanel.SetActive(true);
                break;
        }

    }

    public void GoDrawCard()
    {
        // Opens the card pack theme with MapController as param[0]. In the main menu scene
        // ShowTheme queues it as the later return target.
        CoroutineV2.StartCoroutine(ShowTheme(SID.CardPackController, new object[] { SID.MapController }));
    }

    private void UpdateReportInfo(object[] param = null)
    {
        // Applies the same tip rules as CheckMainBtnDisplay, but uses the stored SubUISID instead
        // of a target SID.
        if (PBStage.SubUISID == SID.MapController && CityBtn.UnLockYet == true)
            TipCity.SetActive(UpdateData.MainCityOn);
        else
            TipCity.SetActive(false);

        TipFight.SetActive(UpdateData.MainFightOn);
        TipAlliance.SetActive(UpdateData.MainAllianceOn);
    }

    public void OnGC()
    {
        GC.Collect();
    }

	public static void SaveTutorialId(TutorialStep id)
	{
		CoroutineV2.StartCoroutine(SaveTutorialIdRequest(id));
	}

	/// <summary>
	/// Sends the step in an RID402Request and waits for it. TutorialId is stored and a finish event
	/// logged only when the result is correct and Status is 0. Statuses 11 to 13 log an error, and
	/// any other status or a bad result changes nothing.
	/// </summary>
	public static IEnumerator SaveTutorialIdRequest(TutorialStep id)
    {
        DebugEx.Log("SendRID 402 : 存檔教學旗標協定");
        RID402Request req = new RID402Request(id);
        yield return NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                UserData.TutorialId = id;
				MainControl.Instance.SendLogEvent("Tutorial", "Finish", id.ToString(), 5);
			}
            else
            {
                switch (req.Status)
                {
                    case 11: Debug.LogError("空的，或者送進來的不是字串!!"); break;
                    case 12: Debug.LogError("資料不合法!!"); break;
                    case 13: Debug.LogError("重覆旗標!!"); break;
                }
            }
        }
    }
}
