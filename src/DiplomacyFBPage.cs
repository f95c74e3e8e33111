/*
 * Shows the Facebook friends page of the embassy, reusing the friend page list with FB names and
 * pictures. Show fetches FB friend data only when the player logged in with Facebook; otherwise it
 * offers a login tip that leads through BindFB to the same fetch. Rows whose FB name is not cached
 * yet wait in a list until RefreshUI fills them. The gift button opens DiplomacyFBGiftPanel with
 * UpdataGiftIcon as its callback.
 */
using System;
using System.Collections;
using Assets.Common.Scripts.Datas.UIData;
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using Common.Settings;
using Engine;
using HeavyDutyInspector;
using Tip;
using UnityEngine;
using UnityEngine.UI;

public class DiplomacyFBPage : DiplomacyFriendPage
{
    /// <summary>
    /// FB登入提示視窗
    /// </summary>
    [Comment("FB登入提示視窗", CommentType.Info)]
    public GameObject ObjFBLoginTip;

    /// <summary>
    /// 領取FB獎勵按鈕
    /// </summary>
    [Comment("領取FB獎勵按鈕", CommentType.Info)]
    public ButtonEx2 BtnRecieveFB;

    /// <summary>
    /// FB獎勵Icon
    /// </summary>
    [Comment("FB獎勵Icon", CommentType.Info)]
    public GameObject RecieveTipIcon;

    public override DiplomacyPageType PageType
    {
        get { return DiplomacyPageType.FB; }
    }

    /// <summary>
    /// 等待更新FB名稱的好友資訊
    /// </summary>
    private List<DiplomacyFBFriendInfo> _infoWaitToUpdate = new List<DiplomacyFBFriendInfo>();

    /// <summary>
    /// FB名稱搜尋
    /// </summary>
    public override void SearchMember()
    {
        // Searching is skipped while the page is not active in the hierarchy.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        CoroutineV2.StartCoroutine(SearchFriend());
    }

    IEnumerator SearchFriend()
    {
		MainControl.Instance.ShowLoadingMask();
        DiplomacyMain.OnShowSearchingEffect(true);
        // The searching effect is shown for a fixed 4 seconds, under the loading mask, before any
        // matching.
        yield return new WaitForSeconds(4.0f);
        DiplomacyMain.OnShowSearchingEffect(false);
        string searchStr = DiplomacyMain._txtMessage.text;
        // Names match as case-insensitive substrings, e.g. "ab" matches "xABy"; the keys taken are
        // FB ids, and an empty string would match every name.
        List<string> nameAidList = DiplomacyMain.DiplomacyData.FBFriend.FBFriendNameMap.Where(x => x.Value.IndexOf(searchStr, StringComparison.OrdinalIgnoreCase) != -1).Select(x => x.Key).ToList();
        List<string> listAid = new List<string>();
        foreach (string aid in nameAidList)
        {
            // Each FB id is mapped back to an aid by reverse lookup; only the first aid is kept
            // and ids with none are dropped.
            List<string> list = DiplomacyMain.DiplomacyData.FBFriend.AidMapToFBPerson.Where(x => x.Value == aid).Select(x => x.Key).ToList();
            if (list != null && list.Count > 0)
            {
                listAid.Add(list[0]);
            }
        }
        List<FriendData> result = new List<FriendData>();

        foreach (string aid in listAid)
        {
            List<FriendData> list = DiplomacyMain.DiplomacyData.FBFriend.FBFriendDataList.Where(x => x.Aid == aid).ToList();
            if (list != null && list.Count > 0)
            {
                result.Add(list[0]);
            }            
        }
        // The results become SearchDataList, which FriendDataList returns while in search mode.
        DiplomacyMain.DiplomacyData.SetSearchData(result);
        UpdateList();
		MainControl.Instance.HideLoadingMask();
    }

    public override void Show()
    {
        ObjFBLoginTip.SetActive(false);
        UpdataGiftIcon();
        LoginPlatform platform = PBDatas.LoginData.LoginPlatform;
        // Only a Facebook login fetches FB friend data; UpdateUI runs when it arrives.
        if (platform == LoginPlatform.Facebook)
        {
            ObjFBLoginTip.SetActive(false);
            DiplomacyMain.DiplomacyData.FBFriend.StartAskData(UpdateUI);
        }
        else
        {
            ObjFBLoginTip.SetActive(true);
        }
    }

    public override void Hide()
    {
        base.Hide();
        BtnRecieveFB.gameObject.SetActive(false);
        ObjFBLoginTip.SetActive(false);
    }

    public override void SetFriendInfo(int index, GameObject item)
    {
        FriendData friendData = _SortList[index];
        DiplomacyFBFriendInfo friendInfo = item.GetComponent<DiplomacyFBFriendInfo>();

        string aid = friendData.Aid;
        // The indexer throws if the friend's aid has no FB id, so every listed friend must be in
        // AidMapToFBPerson.
        string fbid = DiplomacyMain.DiplomacyData.FBFriend.AidMapToFBPerson[aid];
        string fbname = string.Empty;
        if(DiplomacyMain.DiplomacyData.FBFriend.FBFriendNameMap.ContainsKey(fbid) == false)
        {
            // The row is drawn with an empty name now and queued; RefreshUI fills it when the name
            // request returns.
            _infoWaitToUpdate.Add(friendInfo);
            DiplomacyMain.DiplomacyData.FBFriend.GetUserName(fbid, RefreshUI);
        }
        else
        {
            fbname = DiplomacyMain.DiplomacyData.FBFriend.FBFriendNameMap[fbid];
        }
        friendInfo.SetFBData(index, friendData, fbid, fbname, OnClickItem);
    }

   void RefreshUI(string fbid)
    {
        if (DiplomacyMain.DiplomacyData.FBFriend.FBFriendNameMap.ContainsKey(fbid) == false)
        {
            return;
        }

        // Only the first waiting row with this FB id is updated per call; the break is needed
        // because removing an item and then continuing the foreach over the same list would throw.
        foreach (DiplomacyFBFriendInfo info in _infoWaitToUpdate)
        {
            if(info.FBId == fbid)
            {
                info.UpdateFBName(DiplomacyMain.DiplomacyData.FBFriend.FBFriendNameMap[fbid]);
                _infoWaitToUpdate.Remove(info);
                break;
            }
        }        
    }

   public override List<FriendData> FriendDataList
    {
        get
        {
            return SearchMode == false ? DiplomacyMain.DiplomacyData.FBFriend.FBFriendDataList : DiplomacyMain.DiplomacyData.SearchDataList;
        }   
    }

    public void OpenFBGiftPanel()
    {
        // Once every gift has been received the panel is not opened.
        if (DiplomacyMain.DiplomacyData.FBFriend.WholeReceiverDone == true)
        {
            return;
        }
		DiplomacyFBGiftPanel.Create(UpdataGiftIcon);        
    }

    public void UpdataGiftIcon()
    {
        DiplomacyMain.UpdateFBReceive();
        RecieveTipIcon.SetActive(DiplomacyMain.DiplomacyData.FBFriend.CanReceiveFBGift);
        // The gift button stays visible until all gifts have been received.
        BtnRecieveFB.gameObject.SetActive(!DiplomacyMain.DiplomacyData.FBFriend.WholeReceiverDone);
    }

    #region FB綁定
    void BindFB(object[] param = null)
    {
        // BindCallBack is subscribed to the bind result before the login starts.
        Assets.Common.Scripts.Facebook.FacebookBind.BindFinish += BindCallBack;
        MainControl.Instance.ShowLoadingMask();
        Engine.Facebook.FacebookManager.ExLogin(Assets.Common.Scripts.Facebook.FacebookBind.OnLoginSuccessful);
    }

    void BindCallBack(bool success)
    {
        if (success == true)
        {
            ObjFBLoginTip.SetActive(false);
            DiplomacyMain.DiplomacyData.FBFriend.StartAskData(UpdateUI);
        }
    }

    void UpdateUI()
    {
        UpdateList();
        gameObject.SetActive(true);
        //FB領取按鈕
        UpdataGiftIcon();
    }

    public void OnClickFBLogin()
    {
        // BindFB runs only if the player confirms the dialog.
        CommonMessage.createYesNoUI(PBSettingsV3.String[16029].Msg, BindFB, null, PBSettingsV3.String[16028].Msg);        
    }
    #endregion
}
