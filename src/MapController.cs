/*
 * Drives the world map stage embedded in the main menu. On awake it resets the area buttons,
 * fetches map-open status and buff resources when the cached UI data marks them stale, then
 * rebuilds area and island open states and scrolls to the right island. A static bit set gates the
 * map-unlock popups until both the map-open data and the login-reward flow are done; whichever
 * finishes second lets CheckMapUnlock run. Startup popups run in order: the activity board once
 * per day, then the login reward, then unlock dialogs and the operation guide. Persistent state
 * lives in the shared MapUIData, read anew through ThisUIData.
 */
using UnityEngine;
using System;
using System.Collections;
using Assets.Common.Scripts.Stage;
using Common.UI;
using Common.Data;
using static Common.Data.UserData;
using Assets.Common.Scripts.Datas.UIData;
using Common.Settings;
using Common.Audio;
using Common.GameDatas;
using Common;
using Common.MaterialItem;
using System.Collections.Generic;
using Engine.Datas;
using Engine;
using Engine.Net;
using DG.Tweening;
using UniLinq;

/// <summary>
/// 地圖 控制器 MapController
/// 
/// 於主選單 Menu (MainController) 中嵌入
/// 
/// </summary>
/// 
public class MapController : BaseUIStage
{
    #region 大廳按鈕

    [HeavyDutyInspector.Comment("拼圖進入按鈕",HeavyDutyInspector.CommentType.Info)]
    public GameObject EntryBtnLists;

    [HeavyDutyInspector.Comment("導引任務按鈕",HeavyDutyInspector.CommentType.Info)]
    public GameObject GuideMissionIcon;

    [HeavyDutyInspector.Comment("導引任務UI",HeavyDutyInspector.CommentType.Info)]
    public MapGuideMission GuideMission;

    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.ScrollRectV2 LayoutGroup;
    
    [HeavyDutyInspector.Comment("飛船new 元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject BoateNewFlag;
    #endregion

    #region instance
    /// <summary>
    /// 移動地圖前等待的時間
    /// </summary>
    const float _moveMapTime = 1f;

    /// <summary>
    /// 放大比率
    /// </summary>
    readonly Vector3 _scalseMap = new Vector3(2f, 2f);

    /// <summary>
    /// 地圖資料是否準備就緒的 flag 的位元位置
    /// 第 0 bit 是地圖開放狀態
    /// 第 1 bit 是登入獎勵已關閉
    /// </summary>
    private enum DialogueDataReady
    {
        /// <summary>
        /// 地圖開啟資訊已收到
        /// </summary>
        MAP_OPEN_INFO			    = 0,

        /// <summary>
        /// Bit 1 is set either when no login reward is waiting or when the reward panel closes; bit
        /// 0 is set by UpdateMapStatus.
        /// </summary>
        LOGIN_REWARD_CLOSE          = 1,
    };
    
    /// <summary>
    /// 對話資料是否都已經準備好
    /// </summary>
    private static int _getMapDataAlready;

    /// <summary>
    /// The island index of the latest main jigsaw of the current degree, set by SetNowDegree.
    /// SetIsland jumps there only on the first qualifying visit.
    /// </summary>
    int _firstIslandIndex;

    /// <summary>
    /// 是否正在show 地圖放大 flag
    /// </summary>
    bool _showingScaleAnimation;

    /// <summary>
    /// The last known page of the scroll view, refreshed every frame by Update. SetIsland compares
    /// it with the stored index.
    /// </summary>
    int _islandIndex;

    #endregion


    #region Public propeties

    bool MainFnFlag
    {
        get;
        set;
    }

    public override SID NowSID
    {
        get
        {
            return SID.MapController;
        }
    }

    #endregion


    #region Public Funtion

    /// <summary>
    /// override AwakeStage() 可選擇是否使用 
    /// </summary>
    public override void AwakeStage()
    {
        // When offline, the stage skips all setup, data requests and music.
        if (NetManager.IsConnectToServer())
        {
            initStageBtn();
            // ShowGuideMission is cleared just before initGuideMission, so on awake the guide
            // panel always ends up closed.
            ThisUIData.ShowGuideMission = false;
            initGuideMission();

            // CheckMapUnlock is called here only once the login reward flow is finished. It still
            // returns early unless both ready bits are set.
            if (PBDatas.LoginRewardData._waitingForShowFlag == LoginRewardPageType.FINISH)
                CheckMapUnlock();

            CoroutineV2.Single(this.UnloadAssetsThenPlayMusic()).Start(null);
        }
    }

    IEnumerator UnloadAssetsThenPlayMusic()
    {
        // Waits a quarter second, then frees unused assets before the map music starts.
        yield return new WaitForSeconds(0.25F);
        yield return Resources.UnloadUnusedAssets();
        PBAudio.Play(AudioID.BG_Map);
    }
    
    public static void PopActivity()
    {
        if (MapController.IsPopActivity)
        {
            DebugEx.Log("======== 秀出公告=========");
            CoroutineV2.StartCoroutine(ShowActivity());
        }
        else
            PopLoginReward();
    }

    public static bool IsPopActivity
    {
        get
        {
            // True only when the daily skip key for the in-game activity board is unset and
            // ActivityBoardInGameFlag is false.
            return !(PBDatas.LoginData.IsSkipByStrForEachDay(PBDatas.LoginData.GetConfirmKeyByMethod(CheckConfirmMethod.ActivityFirstInGame))
                     || PBDatas.UserData.ActivityBoardInGameFlag);
        }
    }

    static IEnumerator ShowActivity()
    {
        // Both markers are set before the board is shown, so another call while it is up goes
        // straight to the login reward.
        PBDatas.LoginData.SetSkipByKeyrForEachDay(PBDatas.LoginData.GetConfirmKeyByMethod(CheckConfirmMethod.ActivityFirstInGame), true);
        PBDatas.UserData.ActivityBoardInGameFlag = true;

        yield return ActivityBoard.Show();
        PopLoginReward();
    }

    static void PopLoginReward()
    {
        // When a reward is waiting, the panel is shown and the flag is set to FINISH at once. The
        // ready bit is set later by EndOfLoginReward, when the panel closes.
        if (PBDatas.LoginRewardData.WaitingForShowFlag == LoginRewardPageType.WAIT_FOR_SHOW)
        {
            LoginRewardPanel.Show(PBDatas.LoginRewardData.GetReward != null, EndOfLoginReward);
            PBDatas.LoginRewardData._waitingForShowFlag = LoginRewardPageType.FINISH;
        }
        else
        {
            // There is no reward to show, so the login-reward bit is set immediately and the
            // unlock and guide checks run now.
            _getMapDataAlready |= (1 << (int)DialogueDataReady.LOGIN_REWARD_CLOSE);
            CheckMapUnlock();
            CheckGuideOperation();
        }
    }

    static void CheckGuideOperation()
    {
        GuideOperationUI.CheckGuideOperation(GuideStep.OPERATION_101);
    }
    
    public static bool IsPopLoginReward
    {
        get
        {
            // False only when the flag is FINISH or 0 and no reward is held. Any other state, or a
            // held reward, counts as pending.
            return ((PBDatas.LoginRewardData.WaitingForShowFlag == LoginRewardPageType.FINISH
                        || PBDatas.LoginRewardData.WaitingForShowFlag == 0) && PBDatas.LoginRewardData.GetReward == null) == false;
        }
    }

    static void EndOfLoginReward()
    {
        _getMapDataAlready |= (1 << (int)DialogueDataReady.LOGIN_REWARD_CLOSE);
        CheckMapUnlock();
        CheckGuideOperation();
    }

    /// <summary>
    /// Both ready bits are required: value 1 (map info only) or 2 (login reward only) returns at
    /// once, while 3 continues. Each candidate map is then dropped if it is missing from the map
    /// table, if its row has no unlock dialogue, or if the user already has an unlock record for
    /// it. Past the gate the bits reset to 0 even when nothing remains to show, so a map refresh
    /// and a reward close must both happen again.
    /// </summary>
    public static void CheckMapUnlock()
    {
        // 沒有收到其中一個就不顯示，直接跳出
        if ((_getMapDataAlready & (1 << (int)DialogueDataReady.MAP_OPEN_INFO)) == 0
            || (_getMapDataAlready & (1 << (int)DialogueDataReady.LOGIN_REWARD_CLOSE)) == 0)
        {
            return;
        }
        
        List<int> needShowList = new List<int>();
        List<int> removeMap = new List<int>();
        Json mapData = ((MapUIData)PBDatas.UIDatas.UI(SID.MapController)).MapData;

        for (int i = 0; i < mapData.Keys.Length; i++)
        {
            string key = mapData.Keys[i];
            // Keys must be numeric strings within Int16 range, or the conversion throws.
            needShowList.Add(Convert.ToInt16(key));
        }
        
        // 如果該地圖沒有開啟解鎖彈窗，不顯示
        foreach (int mapId in needShowList)
        {
            if (PBSettingsV3.Map.ContainsRow(mapId) == false)
                removeMap.Add(mapId);
            else if (PBSettingsV3.Map[mapId].UnlockDialogue == false)
                removeMap.Add(mapId);
            else if (PBDatas.UserData.IsInRecord(Common.Data.UserData.RecordType.UNLOCK_MAP, mapId))
                removeMap.Add(mapId);
        }
        
        // Removal runs in a second loop because needShowList cannot change while the loop above
        // enumerates it.
        foreach (int mapId in removeMap)
        {
            needShowList.Remove(mapId);
        }

        if (needShowList.Count > 0)
            CoroutineV2.StartCoroutine(ShowMapUnlock(needShowList));

        _getMapDataAlready = 0;
    }

    /// <summary>
    /// Shows the unlock dialog for each map id in turn on a single MapUnlock instance, taking ids
    /// from the front of the list, and destroys the dialog once the list is empty.
    /// </summary>
    static IEnumerator ShowMapUnlock(List<int> mapIds)
    {
        GameObject canvas = MainControl.NowCanvas;

        int mapId = 0;
        int islandId = 0;
        int areaId = 0;
        int nameId = 0;
        int difficulty = -1;
        int attribute = 0;
        bool goJigsaw = false;

        string objName = "MapUnlock";
        string tip = string.Empty;
        string areaNum = string.Empty;

        MainControl.Instance.ShowLoadingMask();
        GameObject obj = Resources.Load("prefabs/MapUnlock/MapUnlock/MapUnlock") as GameObject;
        obj.name = objName;
        MainControl.Instance.HideLoadingMask();

        MapUnlock mapUnlockUI = canvas.ExAddChild(obj).GetComponent<MapUnlock>();

        while (mapIds.Count > 0)
        {
            mapId = mapIds.ExRemoveAt(0);
            islandId = PBDatas.JigsawData.IslandIdByMapId(mapId);
            nameId = PBSettingsV3.Map[mapId].NameId;
            // nameId splits into area and attribute, e.g. 312 gives areaId 12 and attribute 3,
            // which selects string entry 703.
            areaId = nameId % 100;
            attribute = nameId / 100;

            // A,B,C
            Json difficultSet = PBSettingsV3.Map.MapDifficultSet[nameId].Set;

            // difficulty is the position of this map id in its name's difficulty set, e.g. set
            // [5011, 5012, 5013] and map 5012 give 1.
            for (int i = 0; i < difficultSet.Count; i++)
            {
                if (mapId == difficultSet[i].IntValue)
                {
                    difficulty = i;
                    break;
                }
            }

            mapUnlockUI.ObjIslandContainer.ExRemoveAllChildren();

            // The unlock record request starts before the dialog shows and is not waited on.
            CoroutineV2.StartCoroutine(PBDatas.UserData.SetRecord(RecordType.UNLOCK_MAP, mapId));

            // 如果不在 0123 之間，直接跳出
            if (difficulty == -1)
            {
                // A map not found in its difficulty set ends the whole sequence here, so the
                // remaining ids are not shown.
                yield break;
            }
            // 簡單的地區不秀 island , 於該簡單地區搜索到的第一座 拼圖 island
            else if (difficulty == 0)
            {
                // At difficulty 0, area 1 gets an empty area label and other areas a formatted
                // one. The dialog callback moves the map view to this map's island.
                areaNum = ((areaId == 1) ? string.Empty : string.Format(PBSettingsV3.Map.StringCommon[705].Msg, areaId));
                tip = string.Format(PBSettingsV3.Map.StringCommon[706].Msg, areaNum,
                    PBSettingsV3.Map.StringCommon[700 + attribute].Msg, PBSettingsV3.Map[mapId].Name);

                yield return CoroutineV2.StartCoroutine(
                      mapUnlockUI.SetData(tip, difficulty, () => gotoIsland(mapId)));
            }
            else
            {
                // Higher difficulties build an island preview with its animators stopped. The tip
                // text is chosen by offset 706 + difficulty, and the difficulty label by 1 +
                // difficulty.
                MapIslandUI.CreateIsland(mapUnlockUI.ObjIslandContainer, islandId, areaId);

                Animator[] anims=mapUnlockUI.ObjIslandContainer.GetComponentsInChildren<Animator>();
                for(int i=0;i<anims.Length;i++)
                {
                    anims[i].Stop();
                }

                tip = string.Format(PBSettingsV3.Map.StringCommon[706+difficulty].Msg,
                PBSettingsV3.Map.StringCommon[700 + attribute].Msg, PBSettingsV3.Map[mapId].Name, PBSettingsV3.Map.StringCommon[1 + difficulty].Msg);

                yield return CoroutineV2.StartCoroutine(
                    mapUnlockUI.SetData(tip, difficulty, null));
            }

            if (goJigsaw)
            {
                GameObject.Destroy(mapUnlockUI.gameObject);
                yield break;
            }
        }

        GameObject.Destroy(mapUnlockUI.gameObject);
    }

    /// <summary>
    /// 顯示對應的島嶼。
    /// </summary>
    /// <param name="mapid"></param>
    private static void gotoIsland(int mapid)
    {
        // Relies on a scene object named MapController that carries this component. The stored
        // island index is set first so that SetIsland scrolls there.
        ThisUIData.IslandIndex = PBDatas.JigsawData.GetIslandIndexByMapId(mapid);
        GameObject.Find("MapController").GetComponent<MapController>().SetIsland();
    }

    void initStageBtn()
    {
        // Every area button is reset to closed with id 0 before data arrives. UpdateMapStatus
        // later re-initializes the ones it finds.
        BoateNewFlag.SetActive(false);
        // reset maps statusv 
        for (int i = EntryBtnLists.transform.childCount, j = 0; j < i; j++)
            EntryBtnLists.transform.GetChild(j).GetComponent<MapStageBtn>().init(false, false, 0);

        // RequestLists builds a fresh array on each read. Iterator bodies do not run until
        // started, so checking Length sends nothing. With no stale flags, the cached data is used
        // directly.
        if (RequestLists.Length > 0)
        {
            CoroutineV2.Parallel(RequestLists).ThenAction(AfterMapData).Start(this);            
        }
        else
        {
            UpdateMapStatus();
        }
    }

    IEnumerator[] RequestLists
    {
        get
        {
            // Each request is added only when the UI data marks it stale. The requests clear their
            // own flags on success.
            List<IEnumerator> _proc = new List<IEnumerator>();

            if (ThisUIData.UpdataMapFlag)
                _proc.Add(GetMapData());

            if (ThisUIData.UpdateResFlag)
                _proc.Add(CheckBuffRes());

            IEnumerator[] reqs = new IEnumerator[_proc.Count];

            for (int i = 0; i < _proc.Count; i++)
                reqs[i] = _proc[i];

            return reqs;
        }
    }

    /// <summary>
    /// 更新地圖狀態
    /// </summary>
    void UpdateMapStatus()
    {
        // Area state is derived from map state. Every area of the listed maps is first set to 0,
        // then to 1 if any of its maps has value 1. E.g. maps 1001=0 and 1002=1 that both belong
        // to area 10 give area 10 = 1.
        Json mapData = ThisUIData.MapData;
        Json islandData = ThisUIData.IslandData;
        Json worldData = ThisUIData.WorldData;
        int areaId; //地圖
        foreach (KeyValuePair<string, Json> _item in mapData)
        {

            areaId = PBSettingsV3.Map[Convert.ToInt16(_item.Key)].NameId;
            islandData[areaId] = 0;
        }

        foreach (KeyValuePair<string, Json> _item in mapData)
        {
            areaId = PBSettingsV3.Map[Convert.ToInt16(_item.Key)].NameId;
            if (!islandData.ContainsKey(areaId))
                islandData[areaId] = _item.Value;
            else if ((int)_item.Value == 1)
                islandData[areaId] = _item.Value;
        }

        //====== 世界 ======

        Json remove = new Json();
        // Existing world keys are collected first and zeroed in a separate pass, rather than while
        // worldData is being enumerated.
        remove.IsArray = true;
        if (worldData.Count > 0)
        {
            foreach (KeyValuePair<string, Json> _item in worldData)
            {
                remove.AddItem(_item.Key);
            }

            foreach (KeyValuePair<string, Json> _item in remove)
            {
                worldData[_item.Value.IntValue] = 0;
            }
        }
        int islandId;

        // An island is open (1) when any area on it is open; otherwise it stays 0.
        foreach (KeyValuePair<string, Json> _item in islandData)
        {
            islandId = PBSettingsV3.Map.MapDifficultSet[Convert.ToInt16(_item.Key)].Island;
            if (!worldData.ContainsKey(islandId))
                worldData[islandId] = 0;
            if ((int)_item.Value == 1)
                worldData[islandId] = 1;
        }



        // Only areas that have a child named "m" plus the area id get their button re-initialized;
        // the others stay closed from initStageBtn.
        foreach (string _item in islandData.Keys)
        {

            string _mapName = "m" + _item;

            if (this.EntryBtnLists.transform.FindChild(_mapName) != null)
            {
                Transform eM = this.EntryBtnLists.transform.FindChild(_mapName);
                eM.GetComponent<MapStageBtn>().init(true, (bool)islandData[_item], Convert.ToInt16(_item));
            }
        }

        // Map info is marked ready before the CheckMapUnlock call at the end of this method, so
        // the unlock popups appear here if the login reward flow is already done.
        _getMapDataAlready |= (1 << (int)DialogueDataReady.MAP_OPEN_INFO);
        _islandIndex = ThisUIData.IslandIndex;

        SetNowDegree();

        SetBoatNew();

        SetIsland();

        CheckMapUnlock();        
    }

    private void SetNowDegree()
    {
        int pointId1;
        int jigsawId;
        // Finds the current degree. For degree i+1, up to the count in string entry 27, the key
        // jigsaw id is read from entry 81+i. The first degree whose key jigsaw is missing, or
        // whose stage 0 is not won, becomes current. E.g. count 3, degree 1 won and degree 2
        // missing give Degree 2.
        for (int i = 0; i < Convert.ToInt16(PBSettingsV3.Map.StringCommon[27].Msg); i++)
        {
            pointId1 = (81 + i);
            jigsawId = Convert.ToInt32(PBSettingsV3.Map.StringCommon[pointId1].Msg);
            JigSawItemDB jsItem = PBDatas.JigsawData.GetSingleJigsawById(jigsawId);
            if (jsItem == null)
            {
                ThisUIData.Degree = (JigsawDegree)i + 1;
                break;
            }
            else {
                FootholdBattleData fbData = new FootholdBattleData(jsItem.FHData.Data, jsItem.FHData.Id);
                if (!fbData.IsWinStage(0))
                {
                    ThisUIData.Degree = (JigsawDegree)i + 1;
                    break;
                }
            }
        }

        // If no degree stopped the loop and Degree is still 0, the highest degree is used.
        if ((int)ThisUIData.Degree == 0)
            ThisUIData.Degree = (JigsawDegree)Convert.ToInt16(PBSettingsV3.Map.StringCommon[27].Msg);

        List<JigSawItemDB> dbList = PBDatas.JigsawData.AllJigsawList;
        List<JigSawItemDB> jsList = new List<JigSawItemDB>();

        // Main jigsaws of the current degree are those whose fourth id digit equals it, finally
        // ordered by the second and third digits, so the last item has the highest. E.g. id 10523
        // has degree digit 2 and order key 05.
        jsList = dbList.Where(JigSawItemDB => JigSawItemDB.type == JigsawType.MAIN 
            && Convert.ToInt16(JigSawItemDB.Id.ToString().Substring(3, 1)) == (int)ThisUIData.Degree)
        .OrderBy(JigSawItemDB => JigSawItemDB.Id)
        .OrderBy(JigSawItemDB => Convert.ToInt16(JigSawItemDB.Id.ToString().Substring(1, 2))).ToList();

        JigSawItemDB jsItemDb;
        // If no such jigsaw exists, the id comes from entry 80 + (Degree − 1) instead.
        if (jsList.Count > 0)
            jsItemDb = jsList[jsList.Count - 1];
        else
        {
            int pointId2 = (80 + ((int)ThisUIData.Degree - 1));
            int jigsawId1 = Convert.ToInt32(PBSettingsV3.Map.StringCommon[pointId2].Msg);
            jsItemDb = PBDatas.JigsawData.GetSingleJigsawById(jigsawId1);
        }

        // IslandPoint and _firstIslandIndex both come from the chosen jigsaw's map.
        ThisUIData.IslandPoint = PBSettingsV3.Map[jsItemDb.MapId].NameId;
        _firstIslandIndex = PBDatas.JigsawData.GetIslandIndexByMapId(jsItemDb.MapId);

        

    }

    private void SetBoatNew()
    {
        BoateNewFlag.SetActive(IsNewFlag);
    }

    /// <summary>
    /// 判斷是否有未解鎖的新地圖，如果有，新台船的左上角會出現 "NEW" 字體，如果全部海開啟的話，就不顯示
    /// </summary>
    private bool IsNewFlag
    {
        get
        {
            foreach (KeyValuePair<string, Json> _item in ThisUIData.MapData)
            {
                // Key "6011" never counts toward the new flag; any other map with value 1 turns it
                // on.
                if (_item.Key == "6011") continue;

                if ((int)_item.Value == 1)
                    return true;
            }
            return false;
        }
    }

    public void SetIsland()
    {
        // The first time this runs outside the tutorial with a nickname set, the view jumps to the
        // first island of the current degree. FirstSetFlag keeps that from repeating.
        if (!ThisUIData.FirstSetFlag && !PBDatas.UserData.NeedTutorialStep && PBDatas.UserData.NickName != string.Empty)
        {
            ThisUIData.FirstSetFlag = true;
            ThisUIData.IslandIndex = _firstIslandIndex;
        }

        this.LayoutGroup.itemCount = this.IslandSet.Count;

        // The second argument to ScrollToItem is true only when the target differs from the last
        // known page, e.g. page 2 and stored index 4.
        bool scale = (_islandIndex != ThisUIData.IslandIndex);
        _islandIndex = ThisUIData.IslandIndex;

        // Skipped when the current world has no islands.
        if (this.IslandSet.Count > 0)
            this.LayoutGroup.ScrollToItem(ThisUIData.IslandIndex, scale);
    }

    private Json IslandSet
    {
        get
        {
            return PBSettingsV3.Map.World[ThisUIData.WorldIndex].Set;
        }
    }

    public void SetIsland(int index, GameObject go)
    {
        // Fills the item at this position with the island id stored at the same index of the
        // current world's set.
        go.GetComponent<MapIslandContainer>().SetIsland((int)this.IslandSet[index]);
    }

    private void initGuideMission()
    {
        if (GuideMission == null)
            return;

        // A non-zero mission id shows or closes the panel according to ShowGuideMission. With id
        // 0, the panel closes and the icon is hidden.
        if (ThisUIData.GuideMissionId != 0)
        {
            if (ThisUIData.ShowGuideMission)
                GuideMission.Show(ThisUIData.GuideMissionId);
            else
                GuideMission.Close();
        }
        else
        {

            if (ThisUIData.GuideMissionId <= 0)
            {
                GuideMission.Close();
                if (GuideMissionIcon != null)
                    GuideMissionIcon.SetActive(false);
            }

            if (ThisUIData.ShowGuideMission)
                GuideMission.Show(ThisUIData.GuideMissionId);

        }


    }
    #endregion
    #region koro

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        yield break;
    }

    void Update()
    {
        // Tracks the visible page every frame, so SetIsland compares against where the user has
        // scrolled.
        _islandIndex = this.LayoutGroup.currentPageIndex;
    }

    public override void EndStage()
    {
        // Stores the visible page so the next visit restores the same island.
        ThisUIData.IslandIndex = this.LayoutGroup.currentPageIndex;
    }

    public void OnShowAnimationToJigsaw(object[] param)
    {
        // param[0] must hold a boxed int map id; -1 is passed as the index.
        int mapId = (int)param[0];
        JigsawController.OpenJigsawMap(mapId, -1, SID.MainMenuController);
    }

    IEnumerator ShowAnimation(int id)
    {
        // Waits _moveMapTime seconds before opening the jigsaw map for this id.
        yield return new WaitForSeconds(_moveMapTime);
        JigsawController.OpenJigsawMap(id, -1, SID.MainMenuController);
    }
    #endregion
    #region 取得資料

    /// <summary>
    /// 地圖開放狀態 UI資料
    /// </summary>
    public static MapUIData ThisUIData
    {
        get
        {
            // Fetched and cast from the shared UI data store on every access, not cached.
            MapUIData _uiData = (MapUIData)PBDatas.UIDatas.UI(SID.MapController);
            return _uiData;
        }
    }

    private void AfterMapData()
    {
        UpdateMapStatus();
    }

    #endregion
    #region 伺服器連線
    
    /// <summary>
    /// 取得地圖開放狀態
    /// SendRID81
    /// </summary>
    public static IEnumerator GetMapData(Action callback = null)
    {
        DebugEx.Log("SendRID81 : 開始要求地圖開放狀態");
        RID81Request req = new RID81Request();

        yield return NetManager.Send(req);

        // A failed transport result does nothing. A non-zero status shows a message: status 11
        // maps to its own string and every other status to the default.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                MapUIData UIData = (MapUIData)PBDatas.UIDatas.UI(SID.MapController);

                UIData.UpdataMapFlag = false;
                // The flag is cleared along with storing the new data, so initStageBtn skips this
                // request next time. The callback runs only on success.
                UIData.MapData = req.Result;

                if (callback != null)
                    callback();

            }
            else
            {
                int error = 16004;

                switch(req.Status)
                {
                    case 11:
                        error = 1601;
                        break;
                }

                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
            }

        }
    }

    IEnumerator CheckBuffRes()
    {
        DebugEx.Log("SendRID82 : 大地圖 Buff 資源顯示");
        RID82Request req = new RID82Request();

        yield return NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                ThisUIData.UpdateResFlag = false;
                var data = req.Result;

                // Entry "r" maps foothold ids to resource values, which are saved one by one; each
                // id must parse as an int.
                var resData = data["r"];
                if (resData != null)
                {
                    foreach (var key in resData)
                    {
                        PBDatas.JigsawData.SaveFootholdResourceInfo(int.Parse(key.Key), (int)key.Value);
                    }
                }

                // The City report is raised only on a change from cannot-receive to can-receive,
                // e.g. before false and g=1. If before was already true, nothing is raised.
                bool before = ThisUIData.CanReceiveRes;
                bool after = Convert.ToBoolean((int)data["g"]);

                if (!before)
                {
                    if (after)
                    {
                        Common.Data.PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.City, true);
                    }
                }

                ThisUIData.ResData = req.Result;

            }
            else
            {
                int error = 16004;
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
            }

        }
    }

    #endregion

    public void OnMail()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MailController, null));
    }

    public void OnCollection()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CollectionController, null));
    }

    public void OnCardPack()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CardPackController, null));
    }
    
    public void OpenDailyTask()
    {
        DailyTaskPanel.Show();
    }

    public void OnGuideMission()
    {
        // Works as a toggle: it shows the panel when hidden and a mission exists, and closes it
        // when shown.
        if (!ThisUIData.ShowGuideMission && ThisUIData.GuideMissionId != 0)
            GuideMission.Show(ThisUIData.GuideMissionId);
        else if (ThisUIData.ShowGuideMission)
            GuideMission.Close();
    }

    public void OnTimeline()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.TimelineController, null));
    }

    public void OpenRobUI()
    {
        // The rob stage gets SID.MainController as its only parameter.
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.RobController, new System.Object[1] { SID.MainController }));
    }

    public void OpenCrossUI()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CrossController, new System.Object[1] { SID.MainController }));
    }

    public void OpenCity()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CityController, null));
    }

    public void CheckMapContentPosition(Vector2 v)
    {
        if (_showingScaleAnimation)
            return;
    }

    public void OnClickIAP()
    {
        CoroutineV2.StartCoroutine(MarketDepositController.Show(SID.NONE));
    }

    public void OpenMail()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MailController, null));
    }

    public void OpenChangeWorld()
    {
        WorldTransport.addObject(MainControl.NowCanvas, SetIsland);
    }

    public void OnClickGuide()
    {
        GuideBook.GuideBookController.Show(GuideBook.MainPageType.BATTLE, GuideBook.SubPageType.Battle_Competitor, 1);
    }

    public void OnClickFBFans()
    {
        Application.OpenURL(PBSettingsV3.ServerList.SocialMedia[2].Url);
    }

    public void OnClickBaha()
    {
        Application.OpenURL(PBSettingsV3.ServerList.SocialMedia[1].Url);
    }
}
