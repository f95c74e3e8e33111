/*
 * Runs the embassy screen: it owns the tabs, message input box, search effect and three list
 * pages, and keeps the current page in the shared DiplomacyUIData. AwakeStage resets the tabs,
 * builds the page array, selects the Friend page and starts GetInfoThenShowPage, which either asks
 * the server for the player's puzzle share or reuses the cached value. Tab clicks, input and
 * sorting all end by calling whichever page GetCurrentPage returns, so DiplomacyData.CurrentPage
 * decides which page every action reaches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrevio.UI;
using Common.Data;
using Common.Resource;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using HeavyDutyInspector;
using Tip;
using Ext = Engine.Utility.Extension;
using Engine.Net;
#pragma warning disable 414

using Assets.Common.Scripts.Datas.UIData;
/// <summary>
/// 大使館Controller
/// </summary>
public class DiplomacyController : Assets.Common.Scripts.Stage.BaseUIStage
{
    [Comment("FB好友Tip for TabButton", CommentType.Info)]
    public GameObject FBTipTab;

    [Comment(" 訊息輸入框", CommentType.Info)]
    public InputField _txtMessage;

    [Comment("1Friend, 2FB Friend", CommentType.Info)]
    public TabButton[] TabButtons;

    [Comment("Sub標題", CommentType.Info)]
    public Text SubTitleTxt;

    [Comment("自己的拼圖機率", CommentType.Info)]
    public Text _txtSelfPuzzle;

	[Comment("搜索標題", CommentType.Info)]
	public Text _txtSort;

    [Comment("好友搜尋中動畫", CommentType.Info)]
    public GameObject SearchingEffect;

	/// <summary>
	/// Holds every page so ShowPage can hide them all before showing the current one; it is filled
	/// in AwakeStage and must exist before the first ShowPage.
	/// </summary>
	private IDiplomacyPage[] IPage;

    [Comment(" Friend", CommentType.Info)]
    public DiplomacyFriendPage FriendPage;

	[Comment(" FB", CommentType.Info)]
    public DiplomacyFBPage FBPage;

    [Comment(" Unrequited", CommentType.Info)]
    public DiplomacyUnrequitedPage FollowPage;

    public string InputString
    {
        get
        {
            if (DiplomacyData.CurrentPage == Assets.Common.Scripts.Datas.UIData.DiplomacyPageType.Friend)
            {
                return InputStringFriend;
            }

            if (DiplomacyData.CurrentPage == Assets.Common.Scripts.Datas.UIData.DiplomacyPageType.FB)
            {
                return InputStringFBFriend;
            }
            return InputStringFriend;
        }
    }

    public string InputStringFriend {
        get { return PBSettingsV3.String[4206].Msg; }
    }

    public string InputStringFBFriend
    {
        get { return PBSettingsV3.String[4208].Msg; }
    }

    public override SID NowSID
    {
        get { return SID.DiplomacyController; }
    }

    public override void AwakeStage()
    {
        if (NetManager.IsConnectToServer())
            UITitle.CreateTitle(gameObject, PBSettingsV3.String[4205].Msg, OnReturn);

		_txtSelfPuzzle.text = string.Empty;
        _txtMessage.text = InputString;
        // Setting the state without dispatching keeps these changes from firing TabSwitch; only
        // the first tab ends up on.
        TabButtons.ForEach(c => c.IsOnWithoutDispatchEvent = false);
        TabButtons[0].IsOnWithoutDispatchEvent = true;

		// Built before GetInfoThenShowPage runs, since ShowPage iterates this array.
		IPage = new IDiplomacyPage[] { FriendPage, FollowPage, FBPage };
        DiplomacyData.SetCurrPage(DiplomacyPageType.Friend);
		UpdateFBReceive();
        CoroutineV2.StartCoroutine(GetInfoThenShowPage());
        Common.Audio.PBAudio.Play(AudioID.BG_City);
    }

    IEnumerator GetInfoThenShowPage()
    {
        // The request is started but not awaited, so the page shows at once and the percentage
        // text stays empty until a successful reply calls UpdatePuzzleAmount.
        if (DiplomacyData.UpdateFlag == false)
        {
            StartCoroutine(GetSelfDiplomacyInfo());
            ShowPage();
        }
        else
        {
            ShowPage();
            UpdatePuzzleAmount();
        }
        yield break;
    }

    public void ShowPage()
    {
        IPage.ForEach(c => c.Hide());
        GetCurrentPage.Show();
        _txtMessage.text = InputString;
    }

    public IDiplomacyPage GetCurrentPage
    {
        get
        {
            if (DiplomacyData.CurrentPage == Assets.Common.Scripts.Datas.UIData.DiplomacyPageType.Friend)
            {
                return FriendPage;
            }

            if (DiplomacyData.CurrentPage == Assets.Common.Scripts.Datas.UIData.DiplomacyPageType.FB)
            {
                return FBPage;
            }

            // Any page type other than Friend and FB falls back to the unrequited page.
            return FollowPage;
        }
    }

	public void TabSwitch(TabButton btn)
    {
		// The page number comes from the button's name: "Button2" becomes "2" and then page type
		// 2; a name that leaves non-digits after removing "Button" makes int.Parse throw.
		string btnName = btn.name.Replace("Button", string.Empty);
		int pageIndex = int.Parse(btnName);
		_txtMessage.text = InputString;

		DiplomacyData.SetCurrPage((DiplomacyPageType) pageIndex);
		ShowPage();
    }

    public void OnEnterInput(string strMsg)
    {		
		// An empty entry, or a page not in search mode, restores the prompt and rebuilds the
		// normal list instead of searching.
		if (strMsg == string.Empty || !GetCurrentPage.SearchMode)
        {
			_txtMessage.text = InputString;
			GetCurrentPage.UpdateList();
            return;
      	}

			GetCurrentPage.SearchMember();
    }

    public void OnSortList()
    {
		// UpdateSelectList runs as the callback after the player picks a sort, using the shared
		// friend sort settings.
		PlayerClassifyUI.Show(DiplomacyData._sortFriendData, UpdateSelectList, SortMsgType.FRIEND);
    }

    void UpdateSelectList()
    {
        GetCurrentPage.UpdateList();
		_txtSort.text = SortCardMethod.GetTitle(DiplomacyData._sortFriendData.Type);
    }


    public Action OnReturn
    {
		// Each read returns a new delegate; AwakeStage hands it to the title bar, and it switches
		// back to the main menu.
		get { return () => { CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController)); }; }
    }


    public DiplomacyUIData DiplomacyData
    {
        get
        {
            return (DiplomacyUIData)UIData;
        }
    }


    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        yield break;
    }

    public override void EndStage()
    {

    }

    public void OnShowSearchingEffect(bool bShow)
    {
        SearchingEffect.SetActive(bShow);
    }

    #region --大使館擁有的拼圖數量

    /// <summary>
    /// 更新大使館擁有的拼圖數量
    /// </summary>
    void UpdatePuzzleAmount()
    {
        // A stored amount of 35 is shown as "35%".
        _txtSelfPuzzle.text = DiplomacyData.SelfPuzzleAmount + "%";
    }

    /// <summary>
    /// 向Server取自己的大使館資訊，目前只有拼圖的數量
    /// </summary>
    public IEnumerator GetSelfDiplomacyInfo()
    {
        DebugEx.Log("SendRID234 : 大使館 - 請求自己的拼圖收集資料");
        RID234Request req = new RID234Request();
        yield return NetManager.Send(req);

        // Only a correct result with status 0 stores the amount; setting UpdateFlag makes later
        // openings skip this request and reuse the cached value, while any other outcome changes
        // nothing.
        if (req.IsResultCorrect() && req.Status == 0)
        {
            DiplomacyData.SelfPuzzleAmount = req.Result.IntValue;          
            DiplomacyData.UpdateFlag = true;          
			UpdatePuzzleAmount();
        }
    }

    /// <summary>
    /// 顯示大使館拼圖說明Tip
    /// </summary>
    public void ShowPuzzleTip()
    {
        TipManager.ShowTip(TipID.NormalTip,
                                            PBSettingsV3.String[2206].Msg,
                                            new Vector2(288f, 313f));
    }

    #endregion


	public void UpdateFBReceive()
	{
		// The FB tab's tip marker is visible only while an FB gift can be received;
		// DiplomacyFBPage calls this again after the gift state changes.
		FBTipTab.SetActive(DiplomacyData.FBFriend.CanReceiveFBGift);
	}
}
