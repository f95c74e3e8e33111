/*
 * A picker for a helping friend before a battle. addObject instantiates the prefab under a parent
 * and calls init, which sets up the PVP hint and the filter by battle type and starts a coroutine
 * that fetches friends with RID200Request. On success, the reply becomes a list of FriendData,
 * which is filtered with the shared BattleReadyUIData sort settings; the count goes to the scroll
 * list, which calls SetFriendInfoBox for each row. A row click runs the callback given to init,
 * and the title's return button destroys the picker and runs the return callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using PBDatas = Common.Data.PBDatas;
using static Common.Data.PBDatas;
using Common.Players;
using Battle.View;
using Engine.Facebook;
using Assets.Common.Scripts.Datas.UIData;

public class BattleReadyFriendHelpChoice : MonoBehaviour
{
    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.ScrollRectV2_Resource LayoutGroup;

    Action<FriendData> _callBack;
    Action _returnCallBack;

    Json _friendLists;
    List<FriendData> _friendDataList;

    /// <summary>
    /// 篩選用的好友資料
    /// </summary>
    List<FriendData> _sortFriendList;

    [HeavyDutyInspector.Comment("篩選Txt物件", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text _txtSort;

    [HeavyDutyInspector.Comment("PVP顯示提示", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text TextPVP;

    [HeavyDutyInspector.Comment("篩選器", HeavyDutyInspector.CommentType.Info)]
    public GameObject FilterObj;

    #region unity function

    void Start()
    {
        // The title bar is created only when connected to the server.
        if (Engine.Net.NetManager.IsConnectToServer())
        {
            UITitle.CreateTitle(this.gameObject, PBSettingsV3.String[1701].Msg, OnReturn);
        }
    }

    void OnDisable()
    {
        // Disabling destroys the picker, so a hidden picker is not shown again, and addObject
        // builds a new one.
        MonoBehaviour.Destroy(this.gameObject);
    }

    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    public void init(Action<FriendData> callback, Action returnCallBack)
    {
        if(UserData.TutorialId == TutorialStep.MAP || UserData.TutorialId == TutorialStep.BATTLE_3)
        {
            // In these tutorial steps, scrolling is turned off on both axes.
            LayoutGroup.scrolling = new UnityEngine.UI.ScrollRectV2.AxisSturct(false, false);
        }

        string text = (BattleReadyController.SelectData.Type == BattleType.PVP_CROSS) ? PBSettingsV3.String[1710].Msg : string.Empty;
        TextPVP.text = text;

        // The filter is hidden for cross PVP and citadel battles and shown for every other type.
        if (BattleReadyController.SelectData.Type == BattleType.PVP_CROSS || BattleReadyController.SelectData.Type == BattleType.PVP_CITADEL)
        {
            FilterObj.SetActive(false);
        }
        else
        {
            FilterObj.SetActive(true);
        }

        // The callbacks are stored before the request starts, since the rows built from its reply
        // are given _callBack.
        _callBack = callback;
        _returnCallBack = returnCallBack;
        RequestFriendListsData();
    }
    public void SetFriendInfoBox(int index, GameObject go)
    {
        // The scroll list calls this for each row. It returns without change while the list is
        // empty or not loaded, and index must be below _sortFriendList.Count.
        if (_sortFriendList == null || _sortFriendList.Count == 0)
        {
            return;
        }
        // The row also gets this picker's GameObject, so a click can destroy the picker before
        // running the callback.
        go.GetComponent<BattleReadyFriendInfo>().SetFriendInfoData(_sortFriendList[index], _callBack, this.gameObject);
    }
    public static GameObject addObject(GameObject parent, Action<FriendData> callBack, Action returnCallBack)
    {
        // The prefab is loaded from Resources on each call, and Resources.Load returns null if the
        // path is missing.
        GameObject prefab = Resources.Load("BattleReady/Prefab/BattleReadyFriendHelpChoice", typeof(GameObject)) as GameObject;
        GameObject obj = parent.ExAddChild(prefab);
        obj.transform.GetComponent<BattleReadyFriendHelpChoice>().init(callBack, returnCallBack);
        return obj;
    }

    //回傳的Action--------------------------------------------------------
    public Action OnReturn
    {
        get
        {
            // Each read returns a new delegate. Unity defers Destroy to the end of the frame, so
            // the return callback still runs after it; the callback must not be null.
            return delegate
            {
                MonoBehaviour.Destroy(this.gameObject);
                _returnCallBack();
            };
        }
    }

    //要求-----------------------------------------------------------------
    public void RequestFriendListsData()
    {
        CoroutineV2.StartCoroutine(GetFriendListsData());
    }

    //得到遠端資料----------------------------------------------------------
    public IEnumerator GetFriendListsData()
    {
        DebugEx.Log("SendRID200 : 開始要求好友清單資料");

        FriendReqType friendType;
        // The kind of friend list follows the battle type: PVP for cross, CITADEL for citadel, and
        // the regular BATTLE list for all other types.
        if (BattleReadyController.SelectData.Type == BattleType.PVP_CROSS)
        {
            friendType = FriendReqType.PVP;
        }
        else if (BattleReadyController.SelectData.Type == BattleType.PVP_CITADEL)
        {
            friendType = FriendReqType.CITADEL;
        }
        else
        {
            friendType = FriendReqType.BATTLE;
        }
        RID200Request req = new RID200Request(friendType);        
        yield return Engine.Net.NetManager.Send(req);
        // When IsResultCorrect is false, nothing is shown and the list stays unloaded.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // The result is a JSON string. Each value of the parsed object becomes one
                // FriendData in the parser's iteration order, and the keys are not used.
                _friendLists = Json.Parse((string)req.Result);
                _friendDataList = new List<FriendData>();
                foreach (var pair in _friendLists)
                {
                    var friend = pair.Value;
                    FriendData temp = new FriendData(friend);
                    _friendDataList.Add(temp);
                }
                UpdateSelectList();
            }
            else
            {
                // Any non-zero status shows string 16004, except statuses 11, 12 and 13, which
                // show string 0 instead.
                int error = 16004;
                switch (req.Status)
                {
                    case 11:
                        error = 0;
                        break;
                    case 12:
                        error = 0;
                        break;
                    case 13:
                        error = 0;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }
    }

    public void OnSetFilterPanel()
    {
        BattleReadyUIData uiData = (BattleReadyUIData)PBDatas.UIDatas.UI(SID.BattleReadyController);
        // The filter panel edits the shared sort settings and then calls UpdateSelectList, which
        // rebuilds the filtered list from the full _friendDataList.
        PlayerClassifyUI.Show(uiData._sortFriendData, UpdateSelectList, SortMsgType.FRIEND_BATTLE);
    }

    void UpdateSelectList()
    {
        _sortFriendList = new List<FriendData>();
        BattleReadyUIData uiData = (BattleReadyUIData)PBDatas.UIDatas.UI(SID.BattleReadyController);

        // In battle-pass mode, the first friend is picked automatically and the battle is started
        // through SendMessageUpwards, which calls OnClickBattle on this object or its parents, and
        // no list is shown. An empty friend list falls through to the normal path.
        if(GameDefine.IsBattlePass == true && _friendDataList.Count > 0)
        {
            uiData.NowUIType = BattleReadyUIType.TeamCheck;
            FriendData helpData = _friendDataList[0];
            uiData.FriendDatas = helpData;
            uiData.SelectData.Friend = helpData;
            SendMessageUpwards("OnClickBattle", SendMessageOptions.DontRequireReceiver);
            return;
        }

        _sortFriendList = SortCardMethod.GetFriendFilterList(_friendDataList, uiData._sortFriendData);
        // If the filter returns null, the previous item count stays.
        if (_sortFriendList != null)
        {
            LayoutGroup.itemCount = _sortFriendList.Count;
        }

        // The sort title follows the shared sort type even when the filter returned null.
        _txtSort.text = SortCardMethod.GetTitle(uiData._sortFriendData.Type);
    }
}
