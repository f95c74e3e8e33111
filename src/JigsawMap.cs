/*
 * Drives one map screen of jigsaw pieces. A static coroutine loads the map prefab. init then
 * splits the player's pieces for the map into two groups: pieces already displayed, which are
 * placed at once with their footholds, and new pieces, which are reported to the server and then
 * animated one at a time. Each new piece runs through a callback chain (graphic placed, entry
 * effect, one foothold added), after which GoToNextStep either moves to the next piece or rereads
 * the data and starts again if more pieces arrived meanwhile. Piece containers are found by child
 * path "Jigsaw/p{index}", and mist and light-stone markers are removed by the same index. Piece
 * add and remove events are hooked in init and unhooked in OnDisable, and loading progress, masks
 * and motion end reach parents through SendMessageUpwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Engine;
using Engine.Datas;
using Common.Data;
using Common.MaterialItem;
using Common.Settings;
using Common.Audio;
using Common.Settings.TablesV3;
using Engine.Net;
using DG.Tweening;
using UniLinq;

public class JigsawMap : MonoBehaviour
{
    /// <summary>
    /// Set by init. It is applied to the piece buttons and MapGray children while pieces are
    /// missing, and clearAllGray resets the MapGray children to null once the map is complete.
    /// </summary>
    Material MapGrayMaterial;
    int _mapId;

    /// <summary>
    /// Pieces of this map the player holds, reread from PBDatas in UpdateNewJigsaw and
    /// GoToNextStep; every list getter below filters it.
    /// </summary>
    private List<JigSawItemDB> _jigsawLists;
    /// <summary>
    /// Pieces already shown on the map (Display true). Both motion lists are cleared and refilled
    /// each time JsUnSetList is read.
    /// </summary>
    private List<JigSawItemDB> _unPlayMotionLists;
    /// <summary>
    /// Pieces not yet shown (Display false) that are to be animated; ShowJigsaw sorts them by
    /// JigsawIndex and _nowIndex walks them.
    /// </summary>
    private List<JigSawItemDB> _playMotionLists;
    /// <summary>
    /// Holds the last valid index of _playMotionLists, not its count: with three pieces it is 2, so
    /// GoToNextStep steps _nowIndex through 0, 1 and 2.
    /// </summary>
    private int _playMotionLen;
    private int _nowIndex;

    /// <summary>
    /// Bundle asset name "m" plus the map index, also used as the child name under parent; it is
    /// static because AsyncAddObject is static.
    /// </summary>
    private static string StrMap;
    /// <summary>
    /// Number of footholds to add for the current animated piece. SetFootHold always sets it to 1,
    /// so only container f1 is filled.
    /// </summary>
    private int _footholdLen;
    private int _nowFoothold;

    private List<JigsawCondition> _jigsawCondition;

    /// <summary>
    /// Invoked when no piece is left to animate, either directly or through the cleared-puzzle
    /// panel.
    /// </summary>
    private System.Action _motionComplete;

    [HideInInspector]
    public bool ScaleStatus;

    public int MapId
    {
        get { return _mapId; }
    }

    /// <summary>
    /// JigsawPosition of the piece being animated, set in PlayJigsawMoving so AfterJgPlayMotion can
    /// reach its callback.
    /// </summary>
    private GameObject _playerJgObj;

    #region 區域解鎖

    public void SetCondition(List<JigsawCondition> data)
    {
        _jigsawCondition = new List<JigsawCondition>();
        _jigsawCondition = data;
    }
    #endregion

    #region 初始化
    /// <summary>
    /// Loads the map bundle and the bundle of the map's first piece in parallel. Once both load, it
    /// adds the map under parent and calls afterLaod with parent. The first piece id is the map
    /// index with "01" appended as text: index 3 gives 301, index 12 gives 1201. On failure
    /// OnNetFail decides what happens: if it asks for a resend the loop repeats both requests,
    /// otherwise a connection error event is dispatched and afterLaod is never called.
    /// </summary>
    public static IEnumerator AsyncAddObject(GameObject parent, int index, System.Action motionComplete, System.Action<GameObject> afterLaod)
    {
        StrMap = "m" + index;
        var data = PBSettingsV3.Map[index];
        var jgId = System.Convert.ToInt32(index + "01");
        var jgData = PBSettingsV3.Map.Jigsaw[jgId];

        while (true)
        {
            var request = new GameObjBundleRequest(data.BundlePath, data.BundleVer, new[] { StrMap });
            var jgRequest = new GameObjBundleRequest(jgData.BundlePath, jgData.BundleVer, new[] { jgData.BundleName });

            yield return CoroutineV2.Parallel(
                         DatasManager.Load(request),
                         DatasManager.Load(jgRequest)
                     ).Start();

            // Both results are required; the piece bundle is only checked for having loaded.
            if (request.MainData != null && jgRequest.MainData != null)
            {
                var obj = request.MainData as GameObject;
                parent.ExAddChild(obj, StrMap);
                afterLaod(parent);
                break;
            }

            var failResult = new NetBaseControl.NetFailResult();
            yield return CoroutineV2.Single(MainControl.Instance.OnNetFail(failResult)).Start();

            if (!failResult.IsResend)
            {
                NetBaseEvent<NetConnectErrorEvent>.DispatchEvent(new NetConnectErrorEvent(NetConnectErrorType.RESULT_IS_NULL));
                break;
            }
        }
    }
    /// <summary>
    /// Must run before anything else here, because it creates the lists that the getters and
    /// coroutines fill. It creates a filter mask over the Jigsaw child, hidden and sent to the
    /// lowest order, then starts the first load with loading progress and registers the piece
    /// events.
    /// </summary>
    public void init(int id, System.Action motionComplete, Material mapGray)
    {
        MapGrayMaterial = mapGray;
        _filterMask = FhFilterMask.addObject(gameObject.transform.FindChild("Jigsaw").gameObject);
        _filterMask.SetActive(false);
        _filterMask.transform.ExSetLowestOrder();
        _motionComplete = motionComplete;
        _mapId = id;

        _playMotionLists = new List<JigSawItemDB>();
        _unPlayMotionLists = new List<JigSawItemDB>();
        FhObj = new List<GameObject>();
        UpdateNewJigsaw();
        AddNewJgCallBack();
    }

    /// <summary>
    /// Marks motion as running so CheckNewJg queues events instead of reloading, rereads the map's
    /// pieces and starts the save-and-load coroutine owned by this component, which lets OnDisable
    /// stop it. loadingStatus true means an initial load with progress and foothold prefabs; false
    /// means a reload that goes on to animate new pieces itself.
    /// </summary>
    public void UpdateNewJigsaw(bool loadingStatus = true)
    {
        IsPlayMotion = true;
        _jigsawLists = PBDatas.JigsawData.GetJigsawLists(_mapId);
        CoroutineV2.Single(SaveAndGetFhData(loadingStatus)).Start(this);
    }

    /// <summary>
    /// Runs in two phases: the server requests first, in parallel, then the foothold prefab
    /// loading. Placed pieces are therefore built only after new pieces were saved and foothold
    /// info was fetched.
    /// </summary>
    private IEnumerator SaveAndGetFhData(bool loadingStatus = true)
    {
        List<IEnumerator> prefabRequest = new List<IEnumerator>();
        var lists = new List<IEnumerator>();

        // Reading JsUnSetList here also splits _jigsawLists into _playMotionLists and
        // _unPlayMotionLists, which the later steps use.
        var jsUnsetLen = JsUnSetList.Count;
        var jsSetLen = JsSetList.Count;

        if (jsUnsetLen > 0)
        {
            // New pieces are sent to the server to be marked displayed. The getter is read again,
            // but it refills the lists with the same split.
            lists.Add(SaveJigsawOnMap(JsUnSetList));
        }

        if (jsSetLen > 0)
        {
            // Foothold info is refreshed only for pieces of the update-tracked types that are
            // flagged for update.
            lists.Add(JigsawController.GetFootholdInfo(JsSetList, null, 1));
        }

        var jsRecruitLen = JsRecruitList.Count;
        if (jsRecruitLen > 0)
        {
            lists.Add(GetRecruitInfo(JsRecruitList));
        }

        // Only the initial load rebuilds the already displayed pieces and their footholds and
        // reports loading progress. The iterator is created now but runs only in the second phase.
        if (loadingStatus)
        {
            //添加新petal等載入
            prefabRequest.Add(AsyncShowOpenJigsaw());
        }

        // Copies the list into the array form CoroutineV2.Parallel takes; when the list is empty,
        // no request is sent.
        var requestLists = new IEnumerator[lists.Count];
        for (var i = 0; i < lists.Count; i++)
        {
            requestLists[i] = lists[i];
        }

        yield return CoroutineV2.Parallel(requestLists).Start(this);
        yield return CoroutineV2.Parallel(prefabRequest.ToArray()).Start(this);

        ThisUIData.updateNewFlag();
        UpdateFhUI();

        // On a reload nobody waits for a loading screen, so animation starts here; on the initial
        // load AfterJgLoadingShow is left to the caller.
        if (!loadingStatus)
        {
            AfterJgLoadingShow();
        }


    }

    /// <summary>
    /// Reopens the last closed foothold panel only when no new piece is waiting to animate, and
    /// otherwise drops it. Then it starts the animation or signals completion.
    /// </summary>
    public void AfterJgLoadingShow()
    {
        var b = _playMotionLists.Count == 0 ? true : false;
        ShowLastObj(b);
        ShowJigsaw();
    }

    /// <summary>
    /// Sends one RID77 request per recruit piece, one after another rather than in parallel; each
    /// element calls the static int overload.
    /// </summary>
    IEnumerator GetRecruitInfo(List<int> JsRecruitList)
    {
        var requestLists = new IEnumerator[JsRecruitList.Count];
        for (int i = 0; i < JsRecruitList.Count; i++)
        {
            requestLists[i] = GetRecruitInfo(JsRecruitList[i]);
        }
        yield return CoroutineV2.Serial(requestLists).Start(this);
    }

    /// <summary>
    /// Fetches recruit foothold data for one piece. On result status 0 the piece's FHData.Data is
    /// replaced by the result, and its "s" entry is set to what TimerEx.Add returns for the "t"
    /// entry. Any other status leaves the data null, so the piece is requested again the next time
    /// JsRecruitList is read.
    /// </summary>
    public static IEnumerator GetRecruitInfo(int jigsawId)
    {
        DebugEx.Log("SendRID77 : 招募型據點資訊");
        RID77Request req = new RID77Request(jigsawId);
        yield return NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                var jigsawInfo = PBDatas.JigsawData.GetSingleJigsawById(jigsawId);
                jigsawInfo.FHData.Data = req.Result;
                jigsawInfo.FHData.Data["s"] = TimerEx.Add(jigsawInfo.FHData.Data["t"]);
            }
        }
    }
    #endregion

    #region 開啟上次關閉據點
    /// <summary>
    /// Temp data describes a foothold panel to reopen. It is opened only when it belongs to this
    /// map and its piece still exists. It is cleared in every other case except when it belongs to
    /// another map, where it is kept.
    /// </summary>
    void ShowLastObj(bool show)
    {
        if (CheckHasTempData)
        {
            if (show)
            {
                var jgData = PBDatas.JigsawData.GetSingleJigsawById(ThisUIData.TempFdData.JigsawId);
                if (jgData != null)
                {

                    FootholdOpenUI.OpenFootholdUI(ThisUIData.TempFdData, UpdateFhUI);
                }
                else
                {
                    ThisUIData.ClearTempData();
                }
            }
            else
            {
                ThisUIData.ClearTempData();
            }
        }
    }

    /// <summary>
    /// Has a side effect: temp data whose piece no longer exists is cleared here. Temp data for
    /// another map is kept and reported as absent.
    /// </summary>
    bool CheckHasTempData
    {
        get
        {
            if (ThisUIData.TempFdData != null)
            {
                var jgData = PBDatas.JigsawData.GetSingleJigsawById(ThisUIData.TempFdData.JigsawId);
                if (jgData == null)
                {
                    ThisUIData.ClearTempData();
                    return false;
                }

                var jsTempMapId = PBSettingsV3.Map.Jigsaw[ThisUIData.TempFdData.JigsawId].MapId;
                if (ThisUIData.MapID != jsTempMapId)
                {
                    return false;
                }

                return true;
            }

            return false;
        }
    }
    #endregion

    /// <summary>
    /// Shared UI state of the jigsaw controller: current map id, temp panel data, and filter and
    /// light-stone flags.
    /// </summary>
    private Assets.Common.Scripts.Datas.UIData.JigsawUIData ThisUIData
    {
        get { return (Assets.Common.Scripts.Datas.UIData.JigsawUIData)PBDatas.UIDatas.UI(SID.JigsawController); }
    }

    #region 更新UI及幫手
    /// <summary>
    /// Refreshes every loaded foothold, skipping entries destroyed since loading. It is also passed
    /// as the close callback of foothold panels.
    /// </summary>
    void UpdateFhUI()
    {
        foreach (var _foothold in FhObj)
        {
            if (_foothold != null)
            {
                _foothold.transform.GetComponent<FootholdBase>().UpdateFootholdDisplay();
            }
        }
    }

    /// <summary>
    /// Footholds loaded for displayed pieces; cleared and refilled by AsyncShowOpenJigsaw and
    /// ShowOpenJigsaw.
    /// </summary>
    private List<GameObject> FhObj;

    /// <summary>
    /// Grays missing pieces, then places each displayed piece without waiting and removes its
    /// button. Footholds are then loaded one by one into each piece's f1 container, and the count
    /// and progress are reported upward. With no displayed piece it reports 1 of 1 so the loading
    /// display can finish. Each piece's mist and stone are removed, and gray is lifted if the map
    /// is complete.
    /// </summary>
    IEnumerator AsyncShowOpenJigsaw()
    {
        AddMaterialToJigsaw();
        _unPlayMotionLists.ForEach((x) =>
        {
            CoroutineV2.Single(AsyncSetJigsawToPosition(x, true)).Start(this);
        });
        FhObj.Clear();
        int loadTotal = _unPlayMotionLists.Count;
        var loadTotalCount = loadTotal;
        if (loadTotal != 0)
        {
            SendMessageUpwards("SetLoadingTotalNum", loadTotalCount, SendMessageOptions.DontRequireReceiver);
            var loadCount = 0;
            foreach (var jigsaw in _unPlayMotionLists)
            {
                GameObject Position = FootholdContainer(jigsaw, 0);
                yield return CoroutineV2.Single(FootholdBase.AsyncLoadFh(Position, jigsaw, FhObj)).Start(this);
                loadCount++;
                SendMessageUpwards("SetLoadingNum", loadCount, SendMessageOptions.DontRequireReceiver);
                RemoveMist(jigsaw.JigsawIndex);
            }
        }
        else
        {
            SendMessageUpwards("SetLoadingTotalNum", 1, SendMessageOptions.DontRequireReceiver);

            SendMessageUpwards("SetLoadingNum", 1, SendMessageOptions.DontRequireReceiver);
        }
        clearAllGray();
    }

    /// <summary>
    /// Does the same placement as AsyncShowOpenJigsaw, but starts all foothold loads at once
    /// without waiting and reports no progress.
    /// </summary>
    void ShowOpenJigsaw()
    {
        _unPlayMotionLists.ForEach((x) =>
        {
            CoroutineV2.Single(AsyncSetJigsawToPosition(x, true)).Start(this);
        });
        FhObj.Clear();
        foreach (JigSawItemDB _jigsaw in _unPlayMotionLists)
        {
            GameObject Position = FootholdContainer(_jigsaw, 0);
            CoroutineV2.Single(FootholdBase.AsyncLoadFh(Position, _jigsaw, FhObj)).Start(this);
            RemoveMist(_jigsaw.JigsawIndex);
        }
        clearAllGray();
    }

    /// <summary>
    /// 打開時移除處於迷霧狀態
    /// </summary>
    /// <param name="index"></param>
    private void RemoveMist(int index)
    {
        if (gameObject.transform.FindChild("Mist") != null)
        {
            var removeMist = gameObject.transform.FindChild("Mist/mist" + index);
            if (removeMist != null)
            {
                Destroy(removeMist.gameObject);
            }
        }

        if (gameObject.transform.FindChild("LightStone") != null)
        {
            var removeStone = gameObject.transform.FindChild("LightStone/s" + index);
            if (removeStone != null)
            {
                // The stone leaves _stoneListObj before it is destroyed, so UpdateStoneNum does
                // not walk a destroyed object.
                if (_stoneListObj.Contains(removeStone.gameObject))
                {
                    _stoneListObj.Remove(removeStone.gameObject);
                }
                Destroy(removeStone.gameObject);
            }
        }

    }

    #endregion



    #region 檢查拼圖顯示狀態

    /// <summary>
    /// Ids of pieces whose foothold is of an update-tracked type and flagged for update.
    /// </summary>
    List<int> JsSetList
    {
        get
        {
            List<int> jsLists = new List<int>();
            foreach (var jigsaw in _jigsawLists)
            {
                if (CheckFhTypeUpdate(jigsaw.FHData))
                {
                    if (jigsaw.FHData.Update.Tag)
                    {
                        jsLists.Add(jigsaw.Id);
                    }
                }
            }
            return jsLists;
        }
    }

    /// <summary>
    /// True for the seven battle, inn and resource foothold types whose info is refreshed from the
    /// server. Used both for the update request list and by loackPanelCallBack.
    /// </summary>
    public static bool CheckFhTypeUpdate(FootholdData data)
    {
        if (data.Type == FootholdType.TreasureBattle ||
            data.Type == FootholdType.MainBattle ||
            data.Type == FootholdType.HeroBattle ||
            data.Type == FootholdType.ActivityBattle ||
            data.Type == FootholdType.Inn ||
            data.Type == FootholdType.RemainBattle ||
            data.Type == FootholdType.Resource
        )
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Recruit-type pieces with no data yet, which still need a RID77 request.
    /// </summary>
    List<int> JsRecruitList
    {
        get
        {
            List<int> jsLists = new List<int>();
            foreach (var jigsaw in _jigsawLists)
            {
                if (jigsaw.FHData.Type == FootholdType.Recruit)
                {
                    if (jigsaw.FHData.Data == null)
                    {
                        jsLists.Add(jigsaw.Id);
                    }
                }
            }
            return jsLists;
        }
    }

    /// <summary>
    /// 檢查放置於地圖的拼圖新清單
    /// </summary>
    /// <returns>清單回傳(不分型態)</returns>
    List<int> JsUnSetList
    {
        // Reading this property clears and refills both motion lists from _jigsawLists. Reading it
        // during an animation would therefore replace the list _nowIndex walks.
        get
        {
            _playMotionLists.Clear();
            _unPlayMotionLists.Clear();

            List<int> jsLists = new List<int>();
            foreach (var jigsaw in _jigsawLists)
            {
                if (!jigsaw.Display)
                {
                    _playMotionLists.Add(jigsaw);
                    jsLists.Add(jigsaw.Id);
                }
                else
                {
                    _unPlayMotionLists.Add(jigsaw);
                }
            }

            return jsLists;
        }
    }
    #endregion

    #region 操作拼圖
    /// <summary>
    /// Sorts new pieces by their index on the map so they appear in order, and starts with the
    /// first; with none, completion is signaled at once.
    /// </summary>
    private void ShowJigsaw()
    {
        if (_playMotionLists.Count > 0)
        {
            _playMotionLists = _playMotionLists.OrderBy(x => x.JigsawIndex).ToList();
            _playMotionLen = _playMotionLists.Count - 1;
            _nowIndex = 0;

            GoPlayJigsawMotion();
        }
        else
        {
            _motionComplete();
        }
    }
    #endregion

    #region  解鎖拼圖報 & 解鎖條件檢查
    /// <summary>
    /// Count of JIGSAW_ADD events for this map that arrived while a motion was running; each read
    /// of checkNewJgQueue consumes one.
    /// </summary>
    private int _newCount;
    /// <summary>
    /// Registration is skipped when CheckCallBackIsExist reports a callback for the event type; the
    /// check asks only about the type, not about this handler.
    /// </summary>
    private void AddNewJgCallBack()
    {
        if (!PBDatas.UserData.UserEvent.CheckCallBackIsExist(UpdateUserData.Event.UpdateUserDataType.JIGSAW_REMOVE))
        {
            PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.JIGSAW_REMOVE, checkJigsawCondition);
        }

        if (!PBDatas.UserData.UserEvent.CheckCallBackIsExist(UpdateUserData.Event.UpdateUserDataType.JIGSAW_ADD))
        {
            PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.JIGSAW_ADD, CheckNewJg);
        }
    }

    /// <summary>
    /// obj[0] must be the added JigSawItemDB, and events for other maps are ignored. A reload
    /// starts at once only when no motion runs; otherwise the event is queued for GoToNextStep to
    /// pick up.
    /// </summary>
    private void CheckNewJg(object[] obj = null)
    {
        JigSawItemDB mapObj = (JigSawItemDB)obj[0];
        //不同地圖
        if (mapObj.MapId != _mapId)
        {
            return;
        }

        //避免一次解鎖多個拼圖
        if (!IsPlayMotion)
        {
            UpdateNewJigsaw(false);
        }
        else
        {
            _newCount++;
        }
    }

    /// <summary>
    /// Each read consumes one queued event: with _newCount at 2, two reads return true and the
    /// third returns false.
    /// </summary>
    private bool checkNewJgQueue
    {
        get
        {
            if (_newCount > 0)
            {
                _newCount--;
                return true;
            }
            else
            {
                _newCount = 0;
                return false;
            }
        }
    }



    /// <summary>
    /// When a piece of this map is removed, this hides its timer and shrinks its graphic and
    /// foothold to zero over 0.4 seconds. Each is then emptied and restored to scale 1 so the
    /// container can be filled again. The piece container must have JigsawPosition and f1 children.
    /// </summary>
    private void checkJigsawCondition(object[] obj)
    {
        JigSawItemDB mapObj = (JigSawItemDB)obj[0];
        //不同地圖
        if (mapObj.MapId != _mapId)
        {
            return;
        }

        var jsObject = gameObject.transform.FindChild("Jigsaw/p" + mapObj.JigsawIndex);
        var jsPositionObj = jsObject.FindChild("JigsawPosition").gameObject;
        var jsFootholdObj = jsObject.FindChild("f1").gameObject;

        var jsTime = gameObject.transform.FindChild("Jigsaw/p" + mapObj.JigsawIndex).FindChild("time");
        if (jsTime != null)
        {
            jsTime.gameObject.SetActive(false);
        }

        jsPositionObj.transform.DOScale(Vector3.zero, 0.4f).OnComplete(() =>
        {
            RemoveJgAndReset(jsPositionObj);
        });

        jsFootholdObj.transform.DOScale(Vector3.zero, 0.4f).OnComplete(() =>
        {
            RemoveJgAndReset(jsFootholdObj);
        });
    }

    private void RemoveJgAndReset(GameObject obj)
    {
        obj.ExRemoveAllChildren();
        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
    #endregion

    #region 設定拼圖及報國旗
    /// <summary>
    /// Places a piece graphic without waiting for it and is used for pieces already displayed; del
    /// removes the piece's button. It brings the container to the top, clears the old graphic, sets
    /// SetFootHold as the motion callback, and shows the timer when the container has one.
    /// </summary>
    private IEnumerator AsyncSetJigsawToPosition(JigSawItemDB jigsaw, bool del = false)
    {
        Transform pContainer = gameObject.transform.FindChild("Jigsaw/p" + jigsaw.JigsawIndex);

        JigsawGrayClick gray = pContainer.GetComponent<JigsawGrayClick>();
        gray.SetJigsawID(jigsaw.Id);
        if (del)
        {
            var btn = pContainer.FindChild("btn");
            if (btn != null)
            {
                Destroy(btn.gameObject);
            }
        }

        Transform position = gameObject.transform.FindChild("Jigsaw/p" + jigsaw.JigsawIndex + "/JigsawPosition");
        position.parent.transform.ExSetHighestOrder();
        position.gameObject.ExRemoveAllChildren();

        StartCoroutine(jigsaw.SettingsData.addJigsawOnly(position.gameObject));
        position.gameObject.AddComponent<ItemMotionPosition>();
        position.GetComponent<ItemMotionPosition>().CallBack = SetFootHold;
        var time = pContainer.FindChild("time");
        if (time != null)
        {
            time.GetComponent<JigsawTime>().SetTime(jigsaw);
        }

        yield break;
    }
    #endregion

    #region 進行拼圖
    /// <summary>
    /// Grays pieces by material unless the current UI map is of MIST type. Container names are
    /// counted from 1 relative to CreateStart: with CreateStart 5 and CreateEnd 8 the loop visits
    /// p1 through p4, both ends included. Pieces without btn are skipped.
    /// </summary>
    public void AddMaterialToJigsaw()
    {
        var mapData = PBSettingsV3.Map[ThisUIData.MapID];

        if (mapData.Type != MapType.MIST)
        {
            var _startJs = mapData.CreateStart;
            var _endJs = mapData.CreateEnd;
            var jsMap = gameObject.transform.FindChild("Jigsaw").gameObject;

            for (int i = _startJs; i < _endJs + 1; i++)
            {
                var sIndex = (i - _startJs + 1).ToString();
                var jgx = jsMap.transform.FindChild("p" + sIndex + "/btn");
                if (jgx == null)
                {
                    continue;
                }

                var y = jgx.gameObject;

                for (int j = 0; j < y.transform.childCount; j++)
                {
                    // Every child of btn must carry an Image.
                    var coverxy = y.transform.GetChild(j).GetComponent<Image>();
                    coverxy.material = MapGrayMaterial;
                }
            }

            var MapGray = gameObject.transform.FindChild("MapGray");
            if (MapGray != null)
            {
                var x = MapGray.gameObject;

                for (int j = 0; j < x.transform.childCount; j++)
                {
                    var coverx = x.transform.GetChild(j).GetComponent<Image>();
                    coverx.material = MapGrayMaterial;
                }
            }
        }
    }


    /// <summary>
    /// Waiting version used for animated pieces. The graphic from the map settings is fully added
    /// before the timer is set. ItemMotionPosition is added only when missing, so on reuse only its
    /// CallBack is replaced.
    /// </summary>
    private IEnumerator SetJigsawToPosition(JigSawItemDB jigsaw, bool del = false)
    {
        Transform pContainer = gameObject.transform.FindChild("Jigsaw/p" + jigsaw.JigsawIndex);

        JigsawGrayClick gray = pContainer.GetComponent<JigsawGrayClick>();
        gray.SetJigsawID(jigsaw.Id);
        if (del)
        {
            var btn = pContainer.FindChild("btn");
            if (btn != null)
            {
                Destroy(btn.gameObject);
            }
        }

        Transform position = gameObject.transform.FindChild("Jigsaw/p" + jigsaw.JigsawIndex + "/JigsawPosition");
        position.parent.transform.ExSetHighestOrder();
        position.gameObject.ExRemoveAllChildren();
        yield return StartCoroutine(PBSettingsV3.Map.Jigsaw[jigsaw.Id].addJigsawOnly(position.gameObject));
        var motion = position.gameObject.GetComponent<ItemMotionPosition>();
        if (motion == null)
        {
            position.gameObject.AddComponent<ItemMotionPosition>();
        }
        position.GetComponent<ItemMotionPosition>().CallBack = SetFootHold;
        var time = pContainer.FindChild("time");
        if (time != null)
        {
            time.GetComponent<JigsawTime>().SetTime(jigsaw);
        }
    }
    /// <summary>
    /// Entered through the ItemMotionPosition callback once the entry effect ends; it begins the
    /// foothold step for the current piece with a single foothold.
    /// </summary>
    void SetFootHold()
    {
        JigSawItemDB jigsawInfo = _playMotionLists[_nowIndex];
        _nowFoothold = 0;
        _footholdLen = 1;
        PlayFootholdMotion();
    }

    /// <summary>
    /// Called first from SetFootHold and then as the completion callback of each foothold. Once
    /// _nowFoothold reaches _footholdLen, it moves on to the next piece.
    /// </summary>
    void PlayFootholdMotion()
    {
        JigSawItemDB jigsawInfo = _playMotionLists[_nowIndex];

        //已經達到據點總數做下一塊拼圖動作
        if (_nowFoothold < _footholdLen)
        {
            GoPlayFootholdMotion();
        }
        else
        {
            GoToNextStep();
        }
    }

    /// <summary>
    /// Adds the foothold with motion into container f(n+1) and passes PlayFootholdMotion as its
    /// callback to continue the chain; the counter then advances.
    /// </summary>
    void GoPlayFootholdMotion()
    {
        JigSawItemDB jigsawInfo = _playMotionLists[_nowIndex];
        GameObject parent = FootholdContainer(jigsawInfo, _nowFoothold);
        FootholdBase.addObject(parent, jigsawInfo, _nowFoothold, true, PlayFootholdMotion);
        _nowFoothold++;
    }


    /// <summary>
    /// Index 0 maps to child f1. The container is emptied before it is returned, so any foothold
    /// already in it is discarded.
    /// </summary>
    GameObject FootholdContainer(JigSawItemDB jigsawInfo, int index)
    {
        var container = gameObject.transform.FindChild("Jigsaw/p" + jigsawInfo.JigsawIndex).FindChild("f" + (index + 1)).gameObject;
        container.ExRemoveAllChildren();
        return container;
    }

    /// <summary>
    /// After the last piece the data is reread, and new undisplayed pieces or a queued event start
    /// a reload without a loading screen, which animates again. Otherwise, when the map is
    /// complete, the cleared-puzzle panel is shown first and handed _motionComplete; if not
    /// complete, _motionComplete is called directly. The || stops at a non-empty list, so a queued
    /// event is kept for the next check.
    /// </summary>
    public void GoToNextStep()
    {
        if (_nowIndex < _playMotionLen)
        {
            _nowIndex++;
            GoPlayJigsawMotion();
        }
        else
        {
            DebugEx.Log("Check again");
            _jigsawLists = PBDatas.JigsawData.GetJigsawLists(_mapId);
            if (JsUnSetList.Count > 0 || checkNewJgQueue)
            {
                UpdateNewJigsaw(false);
            }
            else
            {
                var jgDone = PBDatas.JigsawData.IsGetAllJigsaw(_mapId);
                if (jgDone)
                {
                    JigsawPuzzlesCleared.addObject(_motionComplete);
                }
                else
                {
                    _motionComplete();
                }
                clearAllGray();

                DebugEx.Log("end");
            }
        }
    }

    /// <summary>
    /// Lifts the gray only from MapGray children and only when every piece of the map is owned;
    /// piece buttons are not touched.
    /// </summary>
    void clearAllGray()
    {
        var jgDone = PBDatas.JigsawData.IsGetAllJigsaw(_mapId);
        if (jgDone && gameObject.transform.FindChild("MapGray") != null)
        {
            var MapGray = gameObject.transform.FindChild("MapGray").gameObject;
            for (int j = 0; j < MapGray.transform.childCount; j++)
            {
                var coverx = MapGray.transform.GetChild(j).GetComponent<Image>();
                coverx.material = null;
            }
        }
    }

    void GoPlayJigsawMotion()
    {
        StartCoroutine(PlayJigsawMoving());
    }

    /// <summary>
    /// Removes the mist first, waits for the graphic, then plays the entry effect, whose end calls
    /// AfterJgPlayMotion.
    /// </summary>
    private IEnumerator PlayJigsawMoving()
    {
        JigSawItemDB jigsawInfo = _playMotionLists[_nowIndex];
        RemoveMist(jigsawInfo.JigsawIndex);
        yield return StartCoroutine(SetJigsawToPosition(jigsawInfo));

        _playerJgObj = gameObject.transform.FindChild("Jigsaw/p" + jigsawInfo.JigsawIndex).FindChild("JigsawPosition").gameObject;
        JigsawPuzzleInEffect.addObject(gameObject, jigsawInfo.JigsawIndex, AfterJgPlayMotion);
    }

    /// <summary>
    /// Forwards to the callback set by SetJigsawToPosition, which is SetFootHold.
    /// </summary>
    void AfterJgPlayMotion()
    {
        _playerJgObj.GetComponent<ItemMotionPosition>().CallBack();
    }
    #endregion

    #region 儲存拼圖狀態
    /// <summary>
    /// Tells the server the listed pieces are now on the map. On status 0 the pieces are marked
    /// Display, "get" rewards are added, the first "complete" reward is kept in CompleteRewards and
    /// the map UI is flagged to refresh. Other statuses show a message: 11 uses string 1562, 12
    /// uses 1563, and any other status uses 16004.
    /// </summary>
    IEnumerator SaveJigsawOnMap(List<int> lists)
    {
        DebugEx.Log("SendRID72 : 拼圖放上地圖");
        RID72Request req = new RID72Request(lists);
        yield return NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // Cleared first so a reward from an earlier save does not survive.
                CompleteRewards = null;
                foreach (var id in lists)
                {
                    var jsData = PBDatas.JigsawData.GetSingleJigsawById(id);
                    if (jsData == null)
                    {
                        // Ids that are no longer in the player data are skipped.
                        continue;
                    }

                    jsData.Display = true;
                }

                if (req.Result["get"])
                {
                    Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["get"]);
                }

                if (req.Result["complete"])
                {
                    CompleteRewards = Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["complete"])[0];
                }

                var UIData = (Assets.Common.Scripts.Datas.UIData.MapUIData)PBDatas.UIDatas.UI(SID.MapController);
                UIData.UpdataMapFlag = true;

                var DiplomacyData = (Assets.Common.Scripts.Datas.UIData.DiplomacyUIData)PBDatas.UIDatas.UI(SID.DiplomacyController);
                DiplomacyData.UpdateFlag = false;
            }
            else
            {
                int error = 16004;
                switch (req.Status)
                {
                    case 11:
                        error = 1562;
                        break;

                    case 12:
                        error = 1563;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// Set by SaveJigsawOnMap; null when the last successful save returned no completion reward.
    /// </summary>
    [HideInInspector]
    public IResourceItem CompleteRewards;
    #endregion

    #region 事件
    /// <summary>
    /// Stops the coroutines started through CoroutineV2 with this as owner and removes both piece
    /// event handlers.
    /// </summary>
    void OnDisable()
    {
        CoroutineV2.StopCoroutinesBy(this);

        if (PBDatas.UserData.UserEvent.CheckCallBackIsExist(UpdateUserData.Event.UpdateUserDataType.JIGSAW_REMOVE))
        {
            PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.JIGSAW_REMOVE, checkJigsawCondition);
        }

        if (PBDatas.UserData.UserEvent.CheckCallBackIsExist(UpdateUserData.Event.UpdateUserDataType.JIGSAW_ADD))
        {
            PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.JIGSAW_ADD, CheckNewJg);
        }
    }

    /// <summary>
    /// _clickIndex holds the clicked jigsaw id and _jgIndex its index on the map; both are stored
    /// for AfterClickJgMotion.
    /// </summary>
    int _clickIndex, _jgIndex;
    #endregion

    #region 解鎖區域
    /// <summary>
    /// Set by UpdateNewJigsaw; while it is true, CheckNewJg queues events instead of reloading.
    /// </summary>
    [HideInInspector]
    public bool IsPlayMotion;
    private GameObject _filterMask;
    public GameObject FilterMask
    {
        get { return _filterMask; }
    }

    /// <summary>
    /// Plays the click motion on the piece at index; the rest happens in AfterClickJgMotion once
    /// the motion ends.
    /// </summary>
    public void OnClickCondition(int index, int jigsawId)
    {
        _jgIndex = index;
        _clickIndex = jigsawId;
        JigsawController.PlayMotionJg(gameObject, gameObject, index, AfterClickJgMotion);
        PBAudio.Play(AudioID.Click2);
    }

    /// <summary>
    /// A locked piece opens the lock panel with the map's data at the clicked index. An unlocked
    /// piece opens its foothold panel only when it is passed. In every case parents then get
    /// AfterPlayMotion.
    /// </summary>
    void AfterClickJgMotion()
    {
        int jigsawId = _clickIndex;
        bool lockStatus = PBDatas.JigsawData.IsLockedJigsaw(jigsawId);


        if (lockStatus)
        {
            var jsNextData = PBSettingsV3.Map.Jigsaw.GetJigsawSingleData(_mapId, _jgIndex);
            JigsawLockPanel.addObject(jsNextData, SetPlayMotionJgMask);
        }
        else
        {
            var jigsawInfo = PBDatas.JigsawData.GetSingleJigsawById(jigsawId);
            if (jigsawInfo.Pass)
            {
                FootholdOpenUI.OpenFootholdUI(jigsawInfo.FHData, UpdateFhUI);
            }
        }


        SendMessageUpwards("AfterPlayMotion", SendMessageOptions.DontRequireReceiver);

    }

    private void SetPlayMotionJgMask()
    {
        SendMessageUpwards("SetMotionMask", true, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Reloads pieces unless the clicked piece's foothold is of an update-tracked type.
    /// </summary>
    private void loackPanelCallBack()
    {
        JigSawItemDB jigsawInfo = PBDatas.JigsawData.GetSingleJigsawById(_clickIndex);
        if (!CheckFhTypeUpdate(jigsawInfo.FHData))
        {
            UpdateNewJigsaw();
        }
    }

    /// <summary>
    /// Shows message 1570 and returns false when the piece's foothold is not unlocked.
    /// </summary>
    public bool CheckUnlock(JigSawItemDB jigsawInfo)
    {
        bool status = PBDatas.JigsawData.CheckFootholdUnlock(jigsawInfo.JigsawIndex, jigsawInfo.MapId);
        if (!status)
        {
            CommonMessage.createOkUI(PBSettingsV3.String[1570].Msg, null, string.Empty, string.Empty);
            return false;
        }
        return true;
    }
    #endregion

    #region mask
    /// <summary>
    /// With FilterFlag 1 the mask is shown, all mist is hidden except that of the listed pieces,
    /// and each listed piece is drawn above the mask. When no piece is selected (JigsawIndex -1),
    /// each listed piece also plays its motion. With any other flag the mask is hidden and all mist
    /// is shown.
    /// </summary>
    public void SetFilter(List<int> lists)
    {
        var filterFlag = ThisUIData.FilterFlag == 1 ? true : false;
        FilterMask.SetActive(filterFlag);
        FilterMask.transform.ExSetHighestOrder();

        if (gameObject.transform.FindChild("Mist") != null)
        {
            Transform jgMistMask = gameObject.transform.FindChild("Mist");
            var jgCount = jgMistMask.childCount;
            for (var i = 0; i < jgCount; i++)
            {
                var child = jgMistMask.GetChild(i);
                child.gameObject.SetActive(!filterFlag);
            }
            foreach (var index in lists)
            {
                var mist = gameObject.transform.FindChild("Mist/mist" + index);
                if (mist != null)
                {
                    mist.gameObject.SetActive(true);
                }
            }
        }


        if (filterFlag)
        {
            foreach (var index in lists)
            {
                // Every listed index must have a p container.
                var jg = gameObject.transform.FindChild("Jigsaw/p" + index);
                jg.ExSetOrderOverTheObj(FilterMask.transform);
                if (ThisUIData.JigsawIndex == -1)
                {
                    JigsawController.PlayMotionJg(gameObject, gameObject, index, null);
                }
            }
        }
    }
    #endregion


    #region  星石需求
    /// <summary>
    /// Root holding one stone marker per missing piece that needs light stones; it stays null until
    /// SetLightStoneDisplay() builds it.
    /// </summary>
    private GameObject _lightStoneObj;
    private List<GameObject> _stoneListObj;
    /// <summary>
    /// 星石顯示於Sever於打開UI時回傳
    /// </summary>
    /// <param name="status"></param>
    public void SetLightStoneDisplay(bool status)
    {
        // Does nothing when the stone root was never built, for example when the map was already
        // complete.
        if (_lightStoneObj != null)
        {
            _lightStoneObj.SetActive(status);
        }
    }

    public List<GameObject> StoneListObj
    {
        get { return _stoneListObj; }
    }

    /// <summary>
    /// 最新一次点击地图按钮时的显示（必不显示）
    /// </summary>
    public void SetLightStoneDisplay()
    {
        if (_stoneListObj == null)
        {
            _stoneListObj = new List<GameObject>();
        }

        //利用Map的ID判斷所有拼圖都開啟時關閉
        if (PBDatas.JigsawData.IsGetAllJigsaw(ThisUIData.MapID))
        {
            return;
        }

        //添加未開啟的拼圖
        GameObject LightStone = new GameObject();
        // Each call creates a new LightStone root under this map.
        LightStone.AddComponent<RectTransform>();
        LightStone.transform.SetParent(gameObject.transform, false);
        _lightStoneObj = LightStone;
        _lightStoneObj.name = "LightStone";
        var totalJsNum = PBDatas.JigsawData.TotalJigsawNum(ThisUIData.MapID);
        int jgIndex, jgID;
        //編譯出所有本次打開地圖會不含有拼圖id
        List<int> newLists = new List<int>();
        // Collects the ids of all the map's pieces by index 1 to the total; the ids the player
        // holds are then removed, leaving only the missing pieces.
        for (int i = 0; i < totalJsNum; i++)
        {
            jgIndex = i + 1;
            jgID = PBDatas.JigsawData.GetJigsawIdByMapId(ThisUIData.MapID, jgIndex);
            newLists.Add(jgID);
        }

        //取得本次地圖打開含有的拼圖
        var jgInfo = PBDatas.JigsawData.GetJigsawLists(ThisUIData.MapID);
        foreach (var ji in jgInfo)
        {
            if (newLists.Contains(ji.Id))
            {
                newLists.Remove(ji.Id);
            }
        }

        //單獨提取出沒有的拼圖編號跟需求
        int index, achieveId;
        // Maps each missing piece's index to its achievement id.
        Json jsObj = new Json();
        foreach (var x in newLists)
        {
            index = PBSettingsV3.Map.Jigsaw[x].Index;
            achieveId = PBSettingsV3.Map.Jigsaw[x].AchieveId;
            jsObj[index] = achieveId;
        }

        GameObject pos = null;
        Transform[] all;
        GameObject nowJg;
        int lockCount = 0;
        var jsRes = new List<int>();
        int param = 0;
        _stoneListObj.Clear();
        foreach (var temp in jsObj)
        {
            // An achievement id of -1 means no unlock requirement, so no stone is made.
            if ((int)temp.Value == -1) continue;
            var data = new Json();
            data.IsArray = true;
            lockCount = PBSettingsV3.Achievement[(int)temp.Value].GetLockConditionNum;
            // Scans lock conditions 1 to lockCount. A spend-resource condition whose first
            // parameter is light stone is stored at data[0], and a later match replaces an earlier
            // one.
            for (int j = 0; j < lockCount; j++)
            {
                param = j + 1;
                jsRes = PBSettingsV3.Achievement.GetUnlockParams(param, (int)temp.Value);
                if (PBSettingsV3.Achievement[(int)temp.Value].GetUnlockType(param) == AchieveUnlockType.SpendResource
                    && jsRes[0] == (int)ResourceItemType.LIGHT_STONE)
                {
                    data[0] = jsRes;
                }
            }
            // Pieces that need no light stone get no marker.
            if (data.Count == 0) continue;

            // Builds the cost item from the condition parameters: the type comes from [0], and [2]
            // and [1] are passed in that order.
            IResourceItem source = Common.Resource.PBResource.GetResoureItemFromPackage((ResourceItemType)(int)data[0][0], data[0][2], data[0][1]);
            GameObject stone = new GameObject();
            stone.AddComponent<RectTransform>();
            stone.transform.SetParent(_lightStoneObj.transform);
            stone.name = "s" + temp.Key;
            _stoneListObj.Add(stone);
            // The marker is named s plus the piece index, which is the name RemoveMist looks for.
            nowJg = gameObject.transform.FindChild("Jigsaw/p" + temp.Key).gameObject;
            stone.transform.position = nowJg.transform.position;
            all = nowJg.GetComponentsInChildren<Transform>();
            // Finds the first descendant named Lock; its parent is used as the template for the
            // cost display.
            foreach (Transform c in all)
            {
                if (c.gameObject.name == "Lock")
                {
                    pos = c.parent.gameObject;
                    break;
                }
            }
            if (pos != null)
            {
                // The object ExAddChild adds from pos keeps only its transform: its Image and
                // children are removed, it is named pos for UpdateStoneNum, it is moved onto the
                // lock and it is given a JigsawStoneDemand.
                GameObject demand = stone.ExAddChild(pos);
                demand.name = "pos";
                Destroy(demand.GetComponent<Image>());
                demand.ExRemoveAllChildren();
                demand.transform.position = pos.transform.position;
                JigsawStoneDemand.addObject(demand, source);
            }
        }
        // Visibility follows the stone status kept in the UI data.
        SetLightStoneDisplay(ThisUIData.StoneStatus);
    }

    /// <summary>
    /// Refreshes the displayed amount of every stone through the JigsawStoneDemand under its pos
    /// child.
    /// </summary>
    public void UpdateStoneNum()
    {
        if (_stoneListObj == null)
        {
            return;
        }
        if (_stoneListObj.Count == 0)
        {
            return;
        }
        foreach (GameObject go in _stoneListObj)
        {
            go.transform.FindChild("pos").transform.GetChild(0).GetComponent<JigsawStoneDemand>().UpdateNum();
        }

    }
    #endregion

}
