/*
 * Displays one player entry as a popup item with either an add-friend or a delete-friend button,
 * and runs the matching network request. Create loads the prefab, parents it under the current
 * canvas and calls Show, which stores the friend data and callback before UpdateInfo picks the
 * button. Click handlers start coroutines that send the request, write the returned friendship
 * into the shared diplomacy data, invoke the callback and then destroy the item. The friend data
 * must be set through Show before any click does anything.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Settings;
using Engine.Net;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using HeavyDutyInspector;

public class DiplomacyCheckItem : MonoBehaviour
{
    [Comment("Item", CommentType.Info)]
    public BattleReadyFriendInfo ItemObj = null;

    [Comment("加入好友", CommentType.Info)]
    public Button AddFriendBtn = null;

    [Comment("刪除好友", CommentType.Info)]
    public Button DeleteFriendBtn = null;

    [Comment("已經加入好友動畫提示", CommentType.Info)]
    public GameObject AddfriendEffect = null;

    [Comment("主要的Item", CommentType.Info)]
    public GameObject WholeItemCanvas = null;

    [Comment("放特效的容器", CommentType.Info)]
    public GameObject TipContainer = null;

    private FriendItemType _currentType;
    private FriendData _friendData;
    /// <summary>
    /// Optional listener, called after a successful add, a successful delete or an add made from
    /// the preview panel; each call site checks it for null.
    /// </summary>
    private Action _CallBack;

    /// <summary>
    /// Static factory: the returned object is already filled and active, so callers need not call
    /// Show themselves.
    /// </summary>
    public static GameObject Create(FriendData datas,Action callBack)
    {
        GameObject prefab = Resources.Load("Diplomacy/Prefab/DiplomacyCheckItem", typeof(GameObject)) as GameObject;
        GameObject obj = GameObjectExtension.ExAddChild(MainControl.NowCanvas, prefab);
        obj.transform.GetComponent<DiplomacyCheckItem>().Show(datas, callBack);
        return obj;
    }

    public void Show(FriendData datas, Action callBack)
    {
        _CallBack = callBack;
        _friendData = datas;
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        ItemObj.SetFriendInfoDataInDiplomacy(_friendData);
        // Only these two friendship states offer the add button; every other state, FOLLOW
        // included, offers the delete button instead.
        if (_friendData.Friendship == FriendshipType.STRENGE|| _friendData.Friendship == FriendshipType.UNREQUITED)
        {
            _currentType = FriendItemType.ADD;
            AddFriendBtn.gameObject.SetActive(true);
            DeleteFriendBtn.gameObject.SetActive(false);
        }
        else
        {
            _currentType = FriendItemType.DELETE;
            AddFriendBtn.gameObject.SetActive(false);
            DeleteFriendBtn.gameObject.SetActive(true);
        }
        // Activating here makes every refresh also reveal the item, even if the prefab was stored
        // inactive.
        gameObject.SetActive(true);
    }

    public void OnClickAddFriend()
    {
        if (_friendData == null)
        {
            return;
        }
        CoroutineV2.StartCoroutine(AddNewFriend(_friendData));
    }

    public void OnClickDeleteFriend()
    {
        if (_friendData == null)
        {
            return;
        }
        CoroutineV2.StartCoroutine(DeleteFriend(_friendData));
    }

    public void OnWatchTeamInfo()
    {
        if (_friendData == null)
        {
            return;
        }       
        // AddFriendCallBackFromThirdInfo is handed to the preview panel so that an add made there
        // also refreshes this item and notifies the listener.
        CoroutineV2.StartCoroutine(PreviewPlayerInfoPanel.GetThirdInfo(gameObject, _friendData.Aid, AddFriendCallBackFromThirdInfo));
    }

    private void AddFriendCallBackFromThirdInfo()
    {
        // Friendship is set to FOLLOW locally, without a request sent from this class, and
        // UpdateInfo then swaps to the delete button.
        _friendData.Friendship = FriendshipType.FOLLOW;
        UpdateInfo();
        if (_CallBack != null)
        {
            _CallBack();
        }
    }

    private DiplomacyUIData DiplomacyData
    {
        get
        {
            // Looked up on every access; the as cast yields null if the stored UI data is of
            // another type.
            DiplomacyUIData data = Common.Data.PBDatas.UIDatas.UI(SID.DiplomacyController) as DiplomacyUIData;
            return data;
        }
    }

    public IEnumerator AddNewFriend(FriendData friend)
    {
        DebugEx.Log("SendRID232 : Add好友資料");
        RID232Request req = new RID232Request(friend.Aid);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // The server returns the new friendship as an int, which is cast straight to the
                // enum and written into the shared object.
                friend.Friendship = (FriendshipType)req.Result.IntValue;
                DiplomacyData.AddFriendData(friend);
                    
                WholeItemCanvas.SetActive(false);
                GameObject tip = TipContainer.ExAddChild(AddfriendEffect);

                // The callback fires before the one-second wait, so the listener refreshes while
                // the effect is still showing.
                if (_CallBack != null)
                {
                    _CallBack();
                }                
                yield return new WaitForSeconds(1);
                Destroy(tip);
                Hide();
            }
            else
            {
                // Statuses 11 to 13 each map to one settings string; any other non-zero status
                // shows no message.
                switch(req.Status)
                {
                    case 11:
                        CommonMessage.createOkUI(PBSettingsV3.String[4202].Msg);
                        break;
                    case 12:
                        CommonMessage.createOkUI(PBSettingsV3.String[4203].Msg);
                        break;
                    case 13:
                        CommonMessage.createOkUI(PBSettingsV3.String[4204].Msg);
                        break;
                }
            }
        }
    }

    public IEnumerator DeleteFriend(FriendData friend)
    {
        DebugEx.Log("SendRID233 : Delete好友資料");
        RID233Request req = new RID233Request(friend.Aid);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // Same flow as adding, but with no effect and no delay: the item is destroyed
                // right after the callback.
                friend.Friendship = (FriendshipType)req.Result.IntValue;
                DiplomacyData.DeleteFriendData(friend);
                if (_CallBack != null)
                {
                    _CallBack();
                }                
                Hide();
            }
            else
            {
                switch (req.Status)
                {
                    case 11:
                        CommonMessage.createOkUI("無好友資料");
                        break;
                }
            }
        }
    }

    public void Hide()
    {
        // Destroys the whole item object, not just this component.
        Destroy(this.gameObject);
    }

    public void ShowPuzzleTip()
    {
        // Shows a normal tip with settings string 2206 and a fixed Vector2(230, 23) passed to
        // TipManager.
        TipManager.ShowTip(Tip.TipID.NormalTip, PBSettingsV3.String[2206].Msg, new Vector2(230, 23));
    }
}
