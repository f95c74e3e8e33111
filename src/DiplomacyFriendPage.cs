/*
 * Drives the embassy screen's friend page. Show starts a coroutine that requests the friend list,
 * stores it in the controller's shared DiplomacyData, rebuilds the sorted list and activates the
 * page. UpdateList re-sorts through SortList, which reads FriendDataList. It then sets the scroll
 * view's row count and writes the friend count against the user's maximum into the subtitle. The
 * scroll view calls SetFriendInfo for each row, and a tapped row opens a check dialog that calls
 * UpdateList when done. While the search box holds real text, FriendDataList returns search
 * results, which SearchMember fetches after a fixed four-second wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Assets.Common.Scripts.Datas.UIData;
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Engine.Net;

public class DiplomacyFriendPage : MonoBehaviour, IDiplomacyPage
{
    [HeavyDutyInspector.Comment("大使館控制器", HeavyDutyInspector.CommentType.Info)]
    public DiplomacyController DiplomacyMain;
    [HeavyDutyInspector.Comment("無限捲軸 ", HeavyDutyInspector.CommentType.Info)]
    public ScrollRectV2 _ScrollRect;
    public List<FriendData> _SortList;
    public virtual void Show()
    {
        CoroutineV2.StartCoroutine(GetFriendListsData());
    }

    public virtual void UpdateList()
    {
        SortList();
        // This must come after SortList so the scroll view never asks SetFriendInfo for an index
        // past the end of _SortList.
        _ScrollRect.itemCount = _SortList.Count;
        // The count always reads the full friend list, even in search mode. For example, 12 NORMAL
        // or FOLLOW entries and a FriendMax of 50 pass 12 and 50 to string template 4201.
        DiplomacyMain.SubTitleTxt.text = Common.Settings.PBSettingsV3.String[4201].Msg.ExCombineString(DiplomacyMain.DiplomacyData.FriendDataList.Where(c => c.Friendship == FriendshipType.NORMAL || c.Friendship == FriendshipType.FOLLOW).Count(), Common.Data.PBDatas.UserData.FriendMax);
    }

    public void OnClickItem(FriendData fData)
    {
        DiplomacyCheckItem.Create(fData, UpdateList);
    }

    public virtual void SetFriendInfo(int index, GameObject item)
    {
        BattleReadyFriendInfo SelectedInfo = item.GetComponent<BattleReadyFriendInfo>();
        // The index comes from the scroll view and must be below the itemCount set in UpdateList.
        FriendData db = _SortList[index];
        SelectedInfo.SetFriendInfoDataInDiplomacy(db, OnClickItem);
    }

    public virtual List<FriendData> FriendDataList
    {
        get
        {
            // The filtered list is rebuilt with ToList on every read, so callers get a fresh copy
            // of the matching entries.
            return SearchMode ? DiplomacyMain.DiplomacyData.SearchDataList : DiplomacyMain.DiplomacyData.FriendDataList.Where(c => c.Friendship == FriendshipType.NORMAL || c.Friendship == FriendshipType.FOLLOW).ToList();
        }
    }

    public void SortList()
    {
        // The sort criteria live in the shared _sortFriendData, and the sort button label is
        // refreshed from its Type so the two stay in step.
        _SortList = SortCardMethod.GetFriendFilterList(FriendDataList, DiplomacyMain.DiplomacyData._sortFriendData);
        DiplomacyMain._txtSort.text = SortCardMethod.GetTitle(DiplomacyMain.DiplomacyData._sortFriendData.Type);
    }

    public virtual DiplomacyPageType PageType
    {
        get { return DiplomacyPageType.Friend; }
    }

    public virtual IEnumerator GetFriendListsData()
    {
        DebugEx.Log("SendRID200 : 大使館開始要求好友清單資料");
        RID200Request req = new RID200Request(FriendReqType.DIPLOMACY);
        yield return NetManager.Send(req);

        //取得回應
        if (req.IsResultCorrect())
        {
            // 沒有錯誤
            if (req.Status == 0)
            {
                // The page is shown only after the data is stored and the list rebuilt. A nonzero
                // status shows a message popup, and a failed result does nothing.
                DiplomacyMain.DiplomacyData.SetData(req.Result);
                UpdateList();
                gameObject.SetActive(true);
            }
            //有錯誤則彈窗
            else
            {
                CommonMessage.createOkUI(Common.Settings.PBSettingsV3.String[16004].Msg);
            }
        }
    }

    public virtual void SearchMember()
    {
        CoroutineV2.StartCoroutine(SearchFriendReq());
    }

    IEnumerator SearchFriendReq()
    {
        DebugEx.Log("SendRID231 : 查詢好友資料");
        RID231Request req = new RID231Request(DiplomacyMain._txtMessage.text);
        // The input mask and searching effect are on for the whole four-second wait plus the
        // request. Both are removed before the result is checked, so a failed search simply leaves
        // the old list.
        MainControl.Instance.ShowNormalMask();
        DiplomacyMain.OnShowSearchingEffect(true);
        yield return new WaitForSeconds(4f);
        yield return NetManager.Send(req);
        DiplomacyMain.OnShowSearchingEffect(false);
        MainControl.Instance.HideNormalMask();
        if (req.IsResultCorrect() && req.Status == 0)
        {
            DiplomacyMain.DiplomacyData.SetSearchData(req.Result);
            UpdateList();
            gameObject.SetActive(true);
        }
    }

    public virtual bool SearchMode
    {
        // Search mode is off for empty text and for either of the two placeholder strings the
        // input field may show.
        get { return DiplomacyMain._txtMessage.text.Length > 0 && DiplomacyMain._txtMessage.text != DiplomacyMain.InputStringFriend && DiplomacyMain._txtMessage.text != DiplomacyMain.InputStringFBFriend; }
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
