/*
 * Runs the jigsaw map screen: AwakeStage resets the tips, starts the map's music, builds the title
 * and difficulty badge, and shows buttons that depend on the map type. On each show, ShowStage
 * either reloads the map or reuses it. A reload goes CheckStoryProcess → optional start story →
 * LoadMapAssest → loading overlay → AfterLoadingMotion → JigsawMap.AsyncAddObject, which calls
 * back AfterLoadMapAssest and later MotionComplete. Screen state such as MapID, JigsawIndex,
 * FilterFlag and StoneStatus lives in the shared JigsawUIData object, reached through ThisUIData
 * or the static JgUIData. The scale logic switches the map between its full pixel size and a
 * fit-to-display scale. Static members send the foothold requests, open the screen from elsewhere
 * and hand off to pre-battle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Stage;
using Common.Data;
using Common.MaterialItem;
using Common.Players;
using Common.Settings.TablesV3;
using DG.Tweening;
using Engine.Datas;
using Engine.Net;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Audio;
using Common.Settings;
using Assets.Common.Scripts.Datas.UIData;

public class JigsawController : BaseUIStage {

    #region Properity Setting

    /// <summary>
    /// Set only by AwakeStage, and only while connected to the server.
    /// </summary>
    public static JigsawController Instance { get; private set; }

    [Comment("地圖灰階", CommentType.Info)]
    public Material MapGrayMaterial;

    [Comment("標題容器", CommentType.Info)]
    public GameObject TitlePos;

    [Comment("拼圖資源管理器", CommentType.Info)]
    public JigsawSourceManager JgSourceManager;

    [Comment("子拼圖容器", CommentType.Info)]
    public GameObject JigsawContainer;

    /// <summary>
    /// Created on demand by SetMotionMask(true) under MainControl.NowCanvas and destroyed by
    /// SetMotionMask(false), so at most one mask exists at a time.
    /// </summary>
    GameObject MotionMask;

    [Comment("放大縮小的文字", CommentType.Info)]
    public Text ScaleText;

    [Comment("放大縮小按鈕", CommentType.Info)]
    public ButtonEx2 ScaleBtn;

    [Comment("拼圖集按鈕元件", CommentType.Info)]
    public GameObject JigsawSetBtn;

    [Comment("活動關顯示元件", CommentType.Info)]
    public GameObject ActivityObj;

    [Comment("難度文字", CommentType.Info)]
    public Text DegreeTxt;

    [Comment("難度大頭", CommentType.Info)]
    public RawImage DegreeHead;

    [Comment("背框顏色", CommentType.Info)]
    public Image[] DegreeFrame;

    [Comment("難度內有新事件發生", CommentType.Info)]
    public GameObject TipObj;

    [Comment("難度內有新事件發生(加光版)", CommentType.Info)]
    public GameObject TipLightObj;

    [Comment("1-5客製", CommentType.Info)]
    public GameObject Sp15Pos;

    /// <summary>
    /// Filled from JgSourceManager on the first AwakeStage that finds it still null; later awakes
    /// keep the existing value.
    /// </summary>
    public JigsawSourceManager SourceManager { get; private set; }

    /// <summary>
    /// Static accessor to the same UI data object that ThisUIData casts, so static methods such as
    /// PlayMotionJg can read StoneStatus without an instance.
    /// </summary>
    public static JigsawUIData JgUIData { get { return (JigsawUIData)PBDatas.UIDatas.UI(SID.JigsawController); } }

    JigsawUIData ThisUIData { get { return (JigsawUIData)UIData; } }

    /// <summary>
    /// Overlay returned by JigsawSwitchLoading.addObject in LoadMapAssest; the progress setters and
    /// CloseJigsawLoading do nothing to it while it is null.
    /// </summary>
    GameObject LoadingObj;

    [HideInInspector]
    public GameObject JigsawMapObj;  
    
    /// <summary>
    /// Backing field for ScaleStatus; InitUI resets it to false on every awake.
    /// </summary>
    bool _scaleStatus;

    /// <summary>
    /// Blocks jgPlayMotion from running twice. InitUI clears it only for NORMAL and MIST maps, and
    /// AfterPlayMotion clears it.
    /// </summary>
    bool _motionFlag;

    /// <summary>
    /// True from LoadMapAssest until AfterLoadMapAssest. While it is set, ShowStage returns at once
    /// and OnClickBook is ignored.
    /// </summary>
    bool _loading;

    int _musidId;

    public override SID NowSID
    {
        get
        {
            return SID.JigsawController;
        }
    }

    #endregion Properity Setting

    #region Main Operation

    /// <summary>
    /// ShowStage also calls this when the map has changed. Because of the offline check, Instance
    /// and the UI stay unset when there is no server connection.
    /// </summary>
    public override void AwakeStage() {
        // 避免離線頁面
        if (!NetManager.IsConnectToServer())
            return;

        Instance = this;

        if (SourceManager == null) {
            SourceManager = JgSourceManager;
        }

        InitUI();
    }

    /// <summary>
    /// The map list is set from MapID first, so later steps work on the current map.
    /// </summary>
    void InitUI() {

        TipObj.SetActive(false);
        TipLightObj.SetActive(false);

        ThisUIData.SetJgMapList(ThisUIData.MapID);
        _scaleStatus = false;

        PlayBgMusic(ThisUIData.MapID);

        SetTitleName();
        JigsawSetBtn.SetActive(false);
        ActivityObj.SetActive(false);
        // NORMAL and MIST maps show the jigsaw-set button and clear the motion flag, and ACTIVITY
        // maps show the activity object. Any other type shows neither.
        if (PBSettingsV3.Map[ThisUIData.MapID].Type == MapType.NORMAL || PBSettingsV3.Map[ThisUIData.MapID].Type == MapType.MIST) {
            _motionFlag = false;
            JigsawSetBtn.SetActive(true);
        } else if (PBSettingsV3.Map[ThisUIData.MapID].Type == MapType.ACTIVITY) {
            ActivityObj.SetActive(true);
        }
        SetDegreeUI();
        SetFhTypeFilterV2();
    }

    void SetDegreeUI() {
        // Each lookup is keyed by the difficulty value: its text, the hero whose small card fills
        // DegreeHead, and the colour entry 40 rows further on.
        DegreeTxt.text = PBSettingsV3.Map.StringCommon[(int)ThisUIData.Degree].Msg;
        int heroId = PBSettingsV3.Map.MapDregree[(int)ThisUIData.Degree].HeroId;
        PlayerBase player = new PlayerBase(heroId);
        player.AddCardImage(PlayerImageSize.Small, DegreeHead);

        // For Degree 2 this parses StringCommon[42] as a JSON array of at least three hex colours.
        // Forcing IsArray lets the parsed value be indexed by position.
        Json colors = Json.Parse(PBSettingsV3.Map.StringCommon[(int)ThisUIData.Degree + 40].Msg);
        colors.IsArray = true;
        // There are four frames and three colours: frames 1 and 2 share the second colour.
        DegreeFrame[0].color = ColorEx.GetColorFromHex32(colors[0].ToString());
        DegreeFrame[1].color = ColorEx.GetColorFromHex32(colors[1].ToString());
        DegreeFrame[2].color = ColorEx.GetColorFromHex32(colors[1].ToString());
        DegreeFrame[3].color = ColorEx.GetColorFromHex32(colors[2].ToString());
    }

    /// <summary>
    /// Callback from JigsawMap.AsyncAddObject with the loaded asset. It initialises JigsawMap with
    /// MotionComplete and the gray material, then adds the per-piece click components. Only after
    /// that does it end loading and apply the scale, because the ScaleStatus setter needs the
    /// JigsawMap component.
    /// </summary>
    void AfterLoadMapAssest(GameObject obj) {
        JigsawMapObj = obj.transform.FindChild("m" + ThisUIData.MapID).gameObject;
        JigsawMapObj.AddComponent<JigsawMap>();
        JigsawMapObj.GetComponent<JigsawMap>().init(ThisUIData.MapID, MotionComplete, MapGrayMaterial);
        AddJigsawComponInfo();
        if (PBSettingsV3.Map[ThisUIData.MapID].Type == MapType.MIST) {
            JigsawMapObj.GetComponent<JigsawMap>().SetLightStoneDisplay();
        }
        _loading = false;
        // Maps smaller than the maximum grid start in fit-to-display mode, and only they get a
        // usable scale button.
        if (IsNeedScaleSize) {
            ScaleStatus = true;
        }
        ScaleBtn.interactable = IsNeedScaleSize;
    }

    /// <summary>
    /// Links the pieces to jigsaw ids. Children p1..pN map to ids CreateStart..CreateEnd inclusive.
    /// With CreateStart 101101 and CreateEnd 101109, p5 gets id 101105 and index 5. A missing child
    /// is logged and skipped, leaving that id without a component.
    /// </summary>
    void AddJigsawComponInfo() {
        MapTable.Row table = PBSettingsV3.Map[ThisUIData.MapID];
        int index = table.CreateStart;
        int maxIndex = table.CreateEnd;
        GameObject jigsawObj = JigsawMapObj.transform.FindChild("Jigsaw").gameObject;

        for (int i = index; i < maxIndex + 1; ++i) {
            string findName = (i - index + 1).ToString();
            Transform jigsawTrans = jigsawObj.transform.FindChild("p" + findName);
            if (jigsawTrans == null) {
                DebugEx.Log("Err 將拼圖資訊設定回去,找不到對應的p", findName);
                continue;
            }
            GameObject jigsawNode = jigsawTrans.gameObject;
            JigsawGrayClick jgObj = jigsawNode.AddComponent<JigsawGrayClick>();
            //回推現在設定到的拼圖id
            jgObj.SetJigsawID(index + (int.Parse(findName) - 1));
            jgObj.SetIndex(Convert.ToInt16(findName));
        }
    }

    /// <summary>
    /// Only resets the content size without animation.
    /// </summary>
    void GoToJigsaw() {
        SetContentSize();
    }

    #endregion Main Operation

    #region Loading Process

    //拼圖載入圖標動畫時間
    public void CloseJigsawLoading() {
        if (LoadingObj != null)
            LoadingObj.GetComponent<JigsawSwitchLoading>().CloseLoading();

        FinishJgLoading();
    }

    public void CheckStoryProcess() {
        // When a start story is due, LoadMapAssest is passed as the story's completion callback,
        // so loading begins only after the story ends.
        bool isShow = StoryManager.IsGoingToShowMapStory(StoryProgressType.START, ThisUIData.MapID);
        if (isShow) {
            CoroutineV2.StartCoroutine(StoryManager.AddMapStoryAndShow(StoryProgressType.START, ThisUIData.MapID, false, LoadMapAssest));
        } else {
            LoadMapAssest();
        }
    }

    #endregion Loading Process

    #region Motion Operation

    public void FinishJgLoading() {
        // Restarts the map music, resets the size and lets JigsawMap run its post-loading display.
        PlayBgMusic(ThisUIData.MapID);
        GoToJigsaw();
        JigsawMapObj.GetComponent<JigsawMap>().AfterJgLoadingShow();
    }

    void PlayBgMusic(int mapID) {
        // Map ids missing from the table leave the current music unchanged. Otherwise the Music
        // column is cast straight to AudioID.
        if (!PBSettingsV3.Map.ContainsRow(mapID))
            return;
        _musidId = PBSettingsV3.Map[mapID].Music;
        PBAudio.Play((AudioID)_musidId);
    }

    void SetFhTypeFilterV2() {
        ThisUIData.FhLists.Clear();
    }

    /// <summary>
    /// Applies the current foothold filter to the map. For MIST maps it also refreshes the light
    /// stones from StoneStatus. The map settings panel calls it back after a change.
    /// </summary>
    void updateFilterV3() {
        JigsawMapObj.GetComponent<JigsawMap>().SetFilter(FhJgList);
        if (PBSettingsV3.Map[ThisUIData.MapID].Type != MapType.MIST) {
            return;
        }
        else {
            JigsawMapObj.GetComponent<JigsawMap>().SetLightStoneDisplay(ThisUIData.StoneStatus);
        }

    }

    /// <summary>
    /// FilterFlag is a bitmask: 0 means all types, and bit i selects FootholdType i+1. The number
    /// of bits checked is the length of the JSON array in StringCommon[24]. FilterFlag 5 (binary
    /// 101) with a length of at least 3 collects types 1 and 3 into one list.
    /// </summary>
    List<int> FhJgList {
        get {
            if (ThisUIData.FilterFlag == 0) {//全顯示
                return ThisUIData.FhJgList(FootholdType.All);
            }

            List<int> result = new List<int>();
            int boardLength = Json.Parse(PBSettingsV3.Map.StringCommon[24].Msg).Count;
            for (int i = 0; i < boardLength; ++i) {
                bool status = ((1 << i) & ThisUIData.FilterFlag) > 0;
                if (status) {
                    List<int> tempList = ThisUIData.FhJgList((FootholdType)(i + 1));
                    result.AddRange(tempList);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Post-load sequence: pending rewards, filter, clearing IsPlayMotion, stone count, event tip,
    /// mask removal, guides, the special award, and finally the jump to a requested piece.
    /// </summary>
    void MotionComplete() {
        ShowCompleteReward();
        updateFilterV3();
        JigsawMapObj.transform.GetComponent<JigsawMap>().IsPlayMotion = false;
        CheckLightStone();
        CheckNewEventTip();
        SetMotionMask(false);
        CheckGuideOperation();
        CheckGuideBookOperate();
        CheckSp15();
        CheckGotoJigsaw();
    }

    private void CheckGotoJigsaw() {
        // JigsawIndex -1 means no piece was requested.
        if (ThisUIData.JigsawIndex != -1) {
            ScaleAndMove(ThisUIData.JigsawIndex);
            setFilterMask();
        }
    }

    /// <summary>
    /// Runs only for map 1011. The award object is shown when piece 101105 is not in the player's
    /// data, or when its foothold data reports not all stars got at 0. ShowStage empties Sp15Pos
    /// first, so reshowing does not stack copies.
    /// </summary>
    void CheckSp15() {
        if (ThisUIData.MapID == 1011) {
            JigSawItemDB jigsaw = PBDatas.JigsawData.GetSingleJigsawById(101105);
            if (jigsaw == null) {
                createSp15Obj();
                return;
            }
            FootholdBattleData fhData = new FootholdBattleData(jigsaw.FHData.Data, jigsaw.FHData.Id);
            if (!fhData.IsAllStarGet(0)) {
                createSp15Obj();
            }
        }
    }

    /// <summary>
    /// Loads the award prefab from Resources, adds it under Sp15Pos and passes it the value 1305.
    /// </summary>
    void createSp15Obj() {
        var prefab = Resources.Load("Jigsaw/Prefab/JigsawActivitiesAward", typeof(GameObject)) as GameObject;
        var item = Sp15Pos.ExAddChild(prefab).GetComponent<JigsawActivitiesAward>();
        item.SetData(1305);
    }

    void CheckGuideOperation() {
        if (CheckGuidePass) {
            GuideOperationUI.CheckGuideOperation(GuideStep.OPERATION_102);
        }
    }

    /// <summary>
    /// True only when piece 101104 exists and is displayed while piece 101109 is absent.
    /// CheckGuideOperation fires the OPERATION_102 guide on true, and jgPlayMotion acts only on
    /// false.
    /// </summary>
    bool CheckGuidePass
    {
        get
        {
            JigSawItemDB jigsaw_1_4 = PBDatas.JigsawData.GetSingleJigsawById(101104);
            JigSawItemDB jigsaw_1_9 = PBDatas.JigsawData.GetSingleJigsawById(101109);
            return jigsaw_1_4 != null
                && jigsaw_1_4.Display
                && jigsaw_1_9 == null;
        }
    }

    void CheckGuideBookOperate() {
        // Map 6011 opens the Tide sub-page operation of the guide book.
        if (ThisUIData.MapID == 6011)
            GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.Tide);
    }

    /// <summary>
    /// Rewards are shown once: the field is nulled after starting the panel, so a later
    /// MotionComplete does not repeat them.
    /// </summary>
    void ShowCompleteReward() {
        if (JigsawMapObj.GetComponent<JigsawMap>().CompleteRewards != null) {
            CoroutineV2.Single(SingleRewardPanel.addObject(JigsawMapObj.GetComponent<JigsawMap>().CompleteRewards)).Start(this);
            JigsawMapObj.GetComponent<JigsawMap>().CompleteRewards = null;
        }
    }

    /// <summary>
    /// If the world map data is flagged for update, it is fetched first, with updateFlagStatus as
    /// the callback. Otherwise the tip is updated straight away.
    /// </summary>
    void CheckNewEventTip() {
        if (MapController.ThisUIData.UpdataMapFlag) {
            CoroutineV2.Single(MapController.GetMapData(updateFlagStatus)).Start(this);
        } else {
            updateFlagStatus();
        }
    }

    /// <summary>
    /// Scans the difficulty set for this map's NameId and stops at the first entry with a new
    /// event. Activity maps never show the tip, which InitUI hid.
    /// </summary>
    void updateFlagStatus() {
        int nameId = PBSettingsV3.Map[ThisUIData.MapID].NameId;
        Json sets = PBSettingsV3.Map.MapDifficultSet[nameId].Set;
        bool hasEvent = false;
        foreach (KeyValuePair<string, Json> kvp in sets) {
            hasEvent = MapController.ThisUIData.HasNeweEvent((int)kvp.Value);
            if (hasEvent) break;
        }
        if (PBSettingsV3.Map[ThisUIData.MapID].Type != MapType.ACTIVITY) {
            TipObj.SetActive(hasEvent);
            TipLightObj.SetActive(hasEvent);
        }
    }

    void OnDisable() {
        // Stops coroutines started with this as owner, such as the async map load, reward panel
        // and map data fetch.
        CoroutineV2.StopCoroutinesBy(this, true);
    }

    #endregion Motion Operation

    #region Other unit method

    void SetTitleName() {
        // String 1602 is combined with the map name. Old title children are removed first, so
        // repeated awakes do not stack titles.
        string name = PBSettingsV3.Map[ThisUIData.MapID].Name;
        string title = PBSettingsV3.String[1602].Msg.ExCombineString(name);
        GuideBook.GuideBookPointerData GotoWorldMap = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.WORLD, GuideBook.SubPageType.JigsawType, 1);
        TitlePos.ExRemoveAllChildren();
        UITitle.CreateTitle(TitlePos, title, OnReturn, GotoWorldMap);
    }

    void setFilterMask()
    {
        // When the map equals the maximum grid, the mask takes the display size. Otherwise it
        // takes the map's own pixel size.
        JigsawMapObj.GetComponent<JigsawMap>().FilterMask.transform.GetComponent<RectTransform>().sizeDelta = GetWHSize(!IsNeedScaleSize);
    }

    /// <summary>
    /// Plays the placing effect for piece index. Clones of the piece, its mist, its line and its
    /// light stone are added to container at 1.5 scale, shrink to 1 over 0.3 s and are destroyed.
    /// The piece clone has its click component removed. Only the line tween ends in the callback,
    /// through afterJgMotion.
    /// </summary>
    public static void PlayMotionJg(GameObject container, GameObject findObj, int index, Action callback) {
        //拼圖格子
        Transform jsTrans = findObj.transform.FindChild("Jigsaw/p" + index);
        GameObject jsClone = container.ExAddChild(jsTrans.gameObject);
        Destroy(jsClone.GetComponent<JigsawGrayClick>());
        jsClone.transform.localScale = new Vector3(1.5f, 1.5f);
        jsClone.transform.DOScale(Vector3.one, .3f).OnComplete(() => {
            Destroy(jsClone);
        });

        //拼圖迷霧
        if (findObj.transform.FindChild("Mist") != null) {
            Transform mistTrans = findObj.transform.FindChild("Mist/mist" + index);
            if (mistTrans != null) {
                GameObject mistClone = container.ExAddChild(mistTrans.gameObject);
                mistClone.transform.localScale = new Vector3(1.5f, 1.5f);
                mistClone.transform.DOScale(Vector3.one, .3f).OnComplete(() => {
                    Destroy(mistClone);
                });
            }
        };

        //拼圖連接線
        Transform lineTrans = findObj.transform.FindChild("Line/line" + index);
        GameObject lineClone = container.ExAddChild(lineTrans.gameObject);
        lineClone.transform.localScale = new Vector3(1.5f, 1.5f);
        lineClone.transform.DOScale(Vector3.one, .3f).OnComplete(() => {
            afterJgMotion(lineClone, callback);
        });

        //拼圖隱藏寶石
        if (findObj.transform.FindChild("LightStone") != null) {
            // The line tween has already started, so returning here skips only the stone and the
            // callback still runs.
            if (!JgUIData.StoneStatus) { return; }
            Transform stoneLockTrans = findObj.transform.FindChild("LightStone/s" + index);
            if (stoneLockTrans != null) {
                GameObject stoneLockClone = container.ExAddChild(stoneLockTrans.gameObject);
                stoneLockClone.transform.localScale = new Vector3(1.5f, 1.5f);
                stoneLockClone.transform.DOScale(Vector3.one, .3f).OnComplete(() => {
                    Destroy(stoneLockClone);
                });
            }
        };
    }

    static void afterJgMotion(GameObject obj, Action callback) {
        Destroy(obj);
        if (callback != null) callback();
    }

    /// <summary>
    /// Clears the flag so jgPlayMotion can act again.
    /// </summary>
    public void AfterPlayMotion() {
        _motionFlag = false;
    }

    #endregion Other unit method

    #region ScaleLogic

    /// <summary>
    /// Toggles ScaleStatus; the text becomes "+" when the map is now fitted to the display and "-"
    /// when it is at full size.
    /// </summary>
    void SetScaleStatus() {
        ScaleStatus = !ScaleStatus;
        string symbol = !ScaleStatus ? "-" : "+";
        ScaleText.text = symbol;
    }

    /// <summary>
    /// False only when both the map width and height equal the grid maximum constants.
    /// </summary>
    bool IsNeedScaleSize { get { return !(PBSettingsV3.Map[ThisUIData.MapID].Width == JigsawDefine.GRIDE_MAX_WIDTH && PBSettingsV3.Map[ThisUIData.MapID].Height == JigsawDefine.GRIDE_MAX_HEIGHT); } }

    /// <summary>
    /// The setter forwards to JigsawMap, so it must not run before AfterLoadMapAssest has attached
    /// it.
    /// </summary>
    bool ScaleStatus
    {
        set
        {
            _scaleStatus = value;
            JigsawMapObj.transform.GetComponent<JigsawMap>().ScaleStatus = value;
        }
        get
        {
            return _scaleStatus;
        }
    }

    /// <summary>
    /// With motion, the map scale tweens over 0.5 s and the filter mask is left as it is. Without
    /// motion, the scale is set at once and the mask resized. Both paths recentre the container and
    /// size it to GetContentSize.
    /// </summary>
    void SetContentSize(bool motion = false) {
        if (motion) {
            JigsawMapObj.transform.DOScale(GetScaleSize, .5f);
        } else {
            JigsawMapObj.transform.localScale = GetScaleSize;
            setFilterMask();
        }        
        JigsawContainer.transform.localPosition = Vector3.zero;
        RectTransform rect = JigsawContainer.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(GetContentSize.x, GetContentSize.y);
    }

    Vector2 GetContentSize {
        get {
            return GetWHSize(ScaleStatus);
        }
    }

    /// <summary>
    /// True gives the display maximum. False gives the map's cells times GRIDE_SIZE. The z
    /// component is 0.
    /// </summary>
    Vector3 GetWHSize(bool status) {
        float w = JigsawDefine.DISPLAY_MAX_WIDTH;
        float h = JigsawDefine.DISPLAY_MAX_HEIGHT;
        if (!status) {
            w = PBSettingsV3.Map[ThisUIData.MapID].Width * JigsawDefine.GRIDE_SIZE;
            h = PBSettingsV3.Map[ThisUIData.MapID].Height * JigsawDefine.GRIDE_SIZE;
        }
        return new Vector3(w, h);
    }

    /// <summary>
    /// In fit mode the content equals the display size, so each axis scale is display size over map
    /// pixel size. A display width of 1000 and a map 20 cells of 100 wide give an x scale of 0.5.
    /// Width and height are scaled separately, so aspect is not kept.
    /// </summary>
    Vector3 GetScaleSize {
        get {
            if (ScaleStatus) {
                float scaleSizeW = GetContentSize.x / (PBSettingsV3.Map[ThisUIData.MapID].Width * JigsawDefine.GRIDE_SIZE);
                float scaleSizeH = GetContentSize.y / (PBSettingsV3.Map[ThisUIData.MapID].Height * JigsawDefine.GRIDE_SIZE);
                return new Vector3(scaleSizeW, scaleSizeH);
            } else {
                return Vector3.one;
            }
        }
    }

    /// <summary>
    /// Focuses on piece index. When fitted, it first switches to full size at once, without a
    /// tween, and resizes the container. It then tweens the container for 0.4 s toward the piece
    /// before jgPlayMotion. Maps that need no scaling skip the move.
    /// </summary>
    void ScaleAndMove(int index) {
        Transform jsTrans = JigsawMapObj.transform.FindChild("Jigsaw/p" + index);
        Vector3 targetPos = CheckMovePosition(jsTrans); 
        
        if (ScaleStatus) {
            SetScaleStatus();
            RectTransform rect = JigsawContainer.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(GetContentSize.x, GetContentSize.y);
            JigsawMapObj.transform.localScale = GetScaleSize;
        }
        if (IsNeedScaleSize) {
            JigsawContainer.transform.DOLocalMove(targetPos, .4f).OnComplete(() => {
                jgPlayMotion(index);
            });
        } else {
            jgPlayMotion(index);
        }
    }

    /// <summary>
    /// Negates the piece position so the container shifts it toward the centre, then clamps each
    /// axis to a magnitude of 208 and keeps the sign. A piece at (300, -50) gives (-300, 50), then
    /// (-208, 50).
    /// </summary>
    Vector3 CheckMovePosition(Transform jsTrans) {
        Vector3 jgPos = new Vector3(-jsTrans.localPosition.x, -jsTrans.localPosition.y);
        float tempX = Math.Abs(jgPos.x) > 208 ? 208 : Math.Abs(jgPos.x);
        float tempY = Math.Abs(jgPos.y) > 208 ? 208 : Math.Abs(jgPos.y);
        jgPos.x = jgPos.x > 0 ? tempX : tempX * -1;
        jgPos.y = jgPos.y > 0 ? tempY : tempY * -1;
        return jgPos;
    }

    void jgPlayMotion(int index) {

        if (_motionFlag) {
            return;
        }
        _motionFlag = true;

        // Acts only for a requested piece with no pending pre-battle foothold data, and only while
        // CheckGuidePass is false.
        if (ThisUIData.JigsawIndex != -1 && ThisUIData.TempFdData== null) {
            var jgDB = PBSettingsV3.Map.Jigsaw.GetJigsawSingleData(ThisUIData.MapID, ThisUIData.JigsawIndex);
            int jigsawId = jgDB.Id;
            //在教導吧~
            if (!CheckGuidePass) {
                JigsawMapObj.transform.GetComponent<JigsawMap>().OnClickCondition(ThisUIData.JigsawIndex, jigsawId);
            }
        }
    }

    #endregion ScaleLogic

    #region StageSwitch

    public override IEnumerator ShowStage(SID fromSid, object[] param) {
        // Cleared before the loading check, so the award is removed even when this show returns
        // early.
        Sp15Pos.ExRemoveAllChildren();
        if (_loading)
            yield break;

        // A different map was requested, so the old reference is dropped and the screen is
        // re-awoken before reloading. With no map yet, it only loads. A matching map is reused:
        // resized, award rechecked and the requested piece focused.
        if (JigsawMapObj != null && JigsawMapObj.GetComponent<JigsawMap>().MapId != ThisUIData.MapID) {
            JigsawMapObj = null;
            AwakeStage();
            CheckStoryProcess();
        }
        else if (JigsawMapObj == null) {
            CheckStoryProcess();
        }
        else {
            GoToJigsaw();
            CheckSp15();
            CheckGotoJigsaw();
        }
    }

    /// <summary>
    /// Empties the container, sets the loading flag and mask, and opens the overlay with
    /// AfterLoadingMotion as its completion callback.
    /// </summary>
    void LoadMapAssest() {
        JigsawContainer.ExRemoveAllChildren();
        _loading = true;
        SetMotionMask(true);
        LoadingObj = JigsawSwitchLoading.addObject(gameObject, ThisUIData.MapID, AfterLoadingMotion);
    }

    public void SetMotionMask(bool status) {
        if (status) {
            if (MotionMask == null) {
                var prefab = Resources.Load("Jigsaw/Prefab/JgMotionMask", typeof(GameObject)) as GameObject;
                MotionMask = MainControl.NowCanvas.ExAddChild(prefab);    
            }
            
        }
        else if (MotionMask != null) {
            Destroy(MotionMask);
        }
    }


    void AfterLoadingMotion() {
        // Runs the async map build as a single coroutine owned by this. AfterLoadMapAssest
        // receives the object, and MotionComplete is kept for when the map's motion ends.
        CoroutineV2.Single(JigsawMap.AsyncAddObject(JigsawContainer, ThisUIData.MapID, MotionComplete, AfterLoadMapAssest)).Start(this);
    }

    /// <summary>
    /// Both progress setters are no-ops when no overlay exists.
    /// </summary>
    public void SetLoadingTotalNum(int totalCount) {
        if (LoadingObj == null)
            return;
        LoadingObj.GetComponent<JigsawSwitchLoading>().LoadDataNum = totalCount;
    }

    public void SetLoadingNum(int nowProgress) {
        if (LoadingObj == null)
            return;
        LoadingObj.GetComponent<JigsawSwitchLoading>().SetNowProgress(nowProgress);
    }

    public override void EndStage() {
        ThisUIData.CleardJigsawId();
    }

    #endregion StageSwitch

    #region Action

    public Action OnReturn {
        // A new delegate is built on each get. It clears the cache, resets MapID to 0 and returns
        // to the main menu.
        get {
            return () => {
                ThisUIData.ClearCache();
                ThisUIData.MapID = 0;
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController, null));
            };
        }
    }

    public void OnClickBook() {
        if (_loading)
            return;
        JigsawCollectionPanel.addObject(ThisUIData.MapID);
    }

    public void OnClickRumor() {
        JigsawRumorUI.addObject();
    }

    public void OnClickScale() {
        // Ignored for maps already at the maximum grid size.
        if (IsNeedScaleSize) {
            SetScaleStatus();
            SetContentSize(true);
        }
    }

    public void OnClickSwitchMenu() {
        JgDegreeSwitchMenu.addObject(gameObject);
    }

    public void OnClickMapSettings() {
        // Clears the requested piece so later MotionComplete calls do not jump to it.
        ThisUIData.JigsawIndex = -1;
        JgMapSettingPanel.addObject(MainControl.NowCanvas, updateFilterV3);
    }

    #endregion Action

    #region Net Event

    /// <summary>
    /// Sends RID73 for the given jigsaw ids. On status 0, each result key is a jigsaw id: it
    /// updates ladder and info, applies the optional "a" data and clears the update tag. Ids
    /// missing locally are skipped, and then callBack gets the original list and stageIndex. Status
    /// 11 shows string 1562, 12 shows 1563, and any other status 16004. When IsResultCorrect fails,
    /// nothing is shown and callBack is not called.
    /// </summary>
    public static IEnumerator GetFootholdInfo(List<int> lists, Action<List<int>, int> callBack = null, int stageIndex = 1) {     //拿據點資訊
        DebugEx.Log("SendRID73 : 拼圖上據點進度");
        RID73Request req = new RID73Request(lists);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect()) {
            if (req.Status == 0) {
                Json data = req.Result;
                foreach (string key in data.Keys) {
                    int ladder = (int)data[key]["ladder"];
                    JigSawItemDB jigsawInfo = PBDatas.JigsawData.GetSingleJigsawById(Convert.ToInt32(key));
                    if (jigsawInfo == null) {
                        continue;
                    }
                    jigsawInfo.Ladder = ladder;
                    jigsawInfo.FHData.Data = data[key]["info"];
                    if (data[key]["a"] != null) {
                        jigsawInfo.FHData.ActivityData.SetData(data[key]["a"]);
                    }
                    jigsawInfo.FHData.Update.Tag = false;
                }
                if (callBack != null)
                    callBack(lists, stageIndex);
            }
            else {
                int error = 16004;
                switch (req.Status) {
                    case 11:
                        error = 1562;
                        break;
                    case 12:
                        error = 1563;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }
    }

    //GUI用
    public static void OpenJigsawMap(int mapid, int jigsawindex = -1, SID fromSID = SID.MainMenuController) {
        // Clears the cache and stores the map and requested piece (-1 for none) before switching,
        // then records island info once the theme is shown.
        var uiData = (JigsawUIData)PBDatas.UIDatas.UI(SID.JigsawController);
        uiData.ClearCache();
        uiData.MapID = mapid;
        uiData.JigsawIndex = jigsawindex;
        CoroutineV2.StartCoroutine(AfterGoJigsaw(mapid, fromSID));
    }

    static IEnumerator AfterGoJigsaw(int mapid, SID fromSID = SID.MainMenuController) {
        // Waits for the theme switch to finish before setting the island info.
        yield return CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.JigsawController, fromSID));
        SetIslandInfo(mapid);
    }

    static void SetIslandInfo(int mapid) {
        // Activity maps leave the world and island indexes as they are.
        if (PBSettingsV3.Map[mapid].Type == MapType.ACTIVITY)
            return;
        int island = PBSettingsV3.Map.MapDifficultSet[PBSettingsV3.Map[mapid].NameId].Island;
        // The world index is the first decimal digit of the island value: island 23 gives world 2.
        int worldIndex = Convert.ToInt16(island.ToString().Substring(0, 1));//0開始 s0,s1
        MapController.ThisUIData.WorldIndex = worldIndex;
        MapController.ThisUIData.IslandIndex = PBDatas.JigsawData.GetIslandIndexByMapId(mapid);
    }

    public static void GotoPreBattle(BattleSelectData selectData, FootholdData fdData, int order = 1) {
        // The foothold data is kept as TempFdData only when exceptionTempData allows it. A
        // non-null value stops jgPlayMotion's guide click.
        selectData.Order = order;
        selectData.UpdateFlag = fdData.Update;

        var uiData = (JigsawUIData)PBDatas.UIDatas.UI(SID.JigsawController);
        uiData.TempFdData = exceptionTempData(fdData) ? fdData : null;
        BattleReadyController.OpenBattleReadyUI(SID.JigsawController, selectData, BattleReadyUIType.Friend);
    }

    static bool exceptionTempData(FootholdData fdData) {
        //如果是寶箱戰鬥，關閉預設戰場功能
        if (fdData.Type == FootholdType.TreasureBattle) {
            return false;
        }

        //如果是教導中，需要等到XX關完成後才要開啟此功能
        if (PBDatas.UserData.NeedTutorialStep) {
            return false;
        }

        //其餘開啟
        return true;
    }

    /// <summary>
    /// Sends RID74 for the jigsaw. Success switches to the map controller; a non-zero status shows
    /// string 16004.
    /// </summary>
    public static IEnumerator RequestTestBattle(int jigsawId) {
        DebugEx.Log("SendRID74 : 測試一鍵戰鬥");
        RID74Request req = new RID74Request(jigsawId);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect()) {
            if (req.Status != 0) {
                int error = 16004;
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
            else {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MapController, null));
            }
        }
    }

    void ShowScaleMapAnimation(int id) {
    }

    void ShowJigsawMap(int id) {
        // Unlike OpenJigsawMap, this keeps the cache and JigsawIndex.
        var uiData = (JigsawUIData)PBDatas.UIDatas.UI(SID.JigsawController);
        uiData.MapID = id;
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.JigsawController, null));
    }

    void CheckLightStone() {
        // Only MIST maps have a stone count to update.
        if (PBSettingsV3.Map[ThisUIData.MapID].Type != MapType.MIST)
            return;
        JigsawMapObj.GetComponent<JigsawMap>().UpdateStoneNum();
    }

    #endregion Net Event

    #region CoroutineMethods

    /// <summary>
    /// Loads the prefab of jigsawId, adds it under position at offset (10, -10) and tints each
    /// child's Image with #000000C8. Each child must carry an Image. The coroutine has a null
    /// owner, so OnDisable does not stop it.
    /// </summary>
    public static IEnumerator LoadJigsawPrefab(GameObject position, int jigsawId, StorageType storageType = StorageType.WeakSave) {
        yield return CoroutineV2.Single(
            PBSettingsV3.Map.Jigsaw[jigsawId].addJigsawOnly(
            position,
            storageType,
            x => {
                position.ExAddChild(x);
                x.transform.localPosition = new Vector2(10, -10);
                int childLeng = x.transform.childCount;
                for (int i = 0; i < childLeng; ++i) {
                    x.transform.GetChild(i).GetComponent<Image>().color = ColorEx.GetColorFromHex32("#000000C8");
                }
            })
            ).Start(null);
    }

    #endregion CoroutineMethods
}
