/*
 * Two-step Grant screen. Step 1 lists heroes in a scroll view, and clicking one loads it into
 * EaterCard, hides the list and shows _GrantPanel. GoReturn leaves the screen while CurrentStep is
 * Step1 and otherwise cancels back to the list. SetCardBox records the scroll page and offset in
 * ThisUIData so that cancelling restores the same position. OnToggle switches the source between
 * the two hero lists.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;
using Cyrevio.UI;
using HeavyDutyInspector;
using Common.Data;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using Common.Players;
using Engine.Net;
using Engine.Resource;
using Common.Settings;

public class GrantController : BaseUIStage
{
    [Comment("選單物件", CommentType.Info)] public ScrollRectV2 LayoutGroup;

    [Comment("下方裝卡片容器", CommentType.Info)] public GameObject CardsContainer;

    [Comment("篩選Title", CommentType.Info)] public Text SelectTitle;
    [Comment("Step1 排序介面", CommentType.Info)] public GameObject _GrantMainObj;

    /// <summary>
    /// Hero IDs backing the scroll items, with members of the current team placed first.
    /// </summary>
    List<string> _nowList;

    [Comment("Step2 開始授予", CommentType.Info)] public GrantUpPanel _GrantPanel;
    [Comment("強化武將", CommentType.Info)] public BoxSmallCard _eaterCard;
    public BoxSmallCard EaterCard { get { return _eaterCard; } }
    public GameObject EaterPosition;
    /// <summary>
    /// Set from PBSettingsV3.Fixed[47] in initInfo, truncated to int.
    /// </summary>
    int _bornMoney = 0;

    /// <summary>
    /// Chooses the GetHeroListByGrantLess source over GetHeroList while on.
    /// </summary>
    bool IsToggleOn;

    public override SID NowSID
    {
        get
        {
            return SID.GrantController;
        }
    }
    public override void AwakeStage()
    {
        if (NetManager.IsConnectToServer())
        {
            ThisUIData.SetGrantStep(EnhanceUpStepType.Step1);
            GuideBook.GuideBookPointerData tempPointData = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.EDIT_TEAM, GuideBook.SubPageType.Grant, 1);
            UITitle.CreateTitle(this.gameObject, PBSettingsV3.String[1301].Msg, OnReturn, tempPointData);
            ThisUIData.SelectPlayer = null;
            StartCoroutine(GetExchangeResourceInfo());
        }
        // The saved scroll position is reset on every entry, whether or not the screen is
        // connected.
        ThisUIData.ScrollIndex = 0;
        ThisUIData.ItemIndexOffset = 0;
        Common.Audio.PBAudio.Play(AudioID.BG_EditPage);
    }

    /// <summary>
    /// The list is built before waiting for the exchange info. When a result arrives, the guide
    /// check is passed as the exchange panel's callback so it follows that panel; otherwise the
    /// check runs at once.
    /// </summary>
    IEnumerator GetExchangeResourceInfo()
    {
        initInfo();
        UpdateSelectList();
        yield return CoroutineV2.StartCoroutine(MainControl.GetExpExchangeInfo(ExpExchangeType.ItemUp));
        if (ThisUIData.ExpExchangeResult != null)
        {
            ExpExchangePanel.addObject(ExpExchangeType.ItemUp, PBSettingsV3.String[1327].Msg, ChcekGuideOperate);
        }
        else
        {
            ChcekGuideOperate();
        }
    }

    void initInfo()
    {
        _nowList = new List<string>();
        _bornMoney = (int)PBSettingsV3.Fixed[47].Value;
        _GrantMainObj.SetActive(true);
        _GrantPanel.Hide();
        _GrantPanel.Clear();
    }

    void ChcekGuideOperate()
    {
        GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.Grant);
    }
    /// <summary>
    /// The selection flag comes from EaterCard's PID and is applied separately after SetBoxData.
    /// The current page and offset are saved on each call so CancelEaterCard can restore them.
    /// </summary>
    public void SetCardBox(int index, GameObject go)
    {
        if (_nowList.Count < 0) { return; }
        string pid = _nowList[index];
        bool isInNowTeam = PBDatas.PlayerData.IsInNowTeam(pid);

        bool isSelect = false;
        if (EaterCard != null)
        {
            isSelect = EaterCard.PID == pid;
        }

        go.GetComponent<BoxSmallCard>().SetBoxData(pid, clickBoxCard, isInNowTeam, false);
        go.GetComponent<BoxSmallCard>().SetSelect(isSelect);
        ThisUIData.ScrollIndex = LayoutGroup.currentPageIndex;
        ThisUIData.ItemIndexOffset = LayoutGroup.itemIndexOffset;
    }

    void clickBoxCard(object[] param)
    {
        string pid = (string)param[0];
        updateSelectLable(pid);
        SelectEater(pid);
    }
    /// <summary>
    /// Copies the player's data into SelectPlayer and rebinds EaterCard so clicking it cancels the
    /// choice.
    /// </summary>
    void SelectEater(string pid)
    {
        ThisUIData.SelectPlayer = new PlayerDB(pid, PBDatas.PlayerData.AllPlayers[pid]);
        EaterCard.SetBoxData(pid, CancelEaterCard, false, false);
        OnChosePlayer();
    }
    /// <summary>
    /// No-op while EaterCard is empty. Otherwise it returns to Step1 and restores itemCount, which
    /// OnChosePlayer had set to 0, along with the saved scroll position.
    /// </summary>
    void CancelEaterCard(object[] param = null)
    {
        if (EaterCard.PID.ExIsNullOrEmpty())
        {
            return;
        }
        ThisUIData.SetGrantStep(EnhanceUpStepType.Step1);
        EaterCard.ResetCard();
        ThisUIData.SelectPlayer = null;
        _GrantPanel.Clear();
        updateSelectLable(string.Empty);
        _GrantPanel.Hide();
        _GrantMainObj.SetActive(true);
        _GrantPanel._listTItleTxt.text = PBSettingsV3.String[1325].Msg;
        LayoutGroup.itemCount = _nowList.Count;
        if (LayoutGroup.itemCount > 0)
        {
            LayoutGroup.ScrollToItem(ThisUIData.ScrollIndex, false);
            LayoutGroup.itemIndexOffset = ThisUIData.ItemIndexOffset;
        }
    }

    List<string> GetHeroList
    {
        get
        {
            if (IsToggleOn)
            {
                return PBDatas.PlayerData.GetHeroListByGrantLess;
            }
            else
            {
                return PBDatas.PlayerData.GetHeroList;
            }
        }
    }
    void UpdateSelectList()
    {
        if (SelectTitle != null)
        {
            SelectTitle.text = SortCardMethod.GetTitle(ThisUIData.FilterData.Type);
        }
        UpdateNowList();
    }
    /// <summary>
    /// Partitions the filtered list with current-team members first while keeping the filter order
    /// within each part. Example: [A, B, C] with only B in the team becomes [B, A, C].
    /// </summary>
    void UpdateNowList()
    {
        _nowList = SortCardMethod.GetFilterList(GetHeroList, ThisUIData.FilterData);

        List<string> tempList = _nowList.Where(c => PBDatas.PlayerData.IsInNowTeam(c)).ToList();
        List<string> removeList = _nowList.Where(c => !PBDatas.PlayerData.IsInNowTeam(c)).ToList();

        removeList.ForEach(c => tempList.Add(c));

        _nowList = tempList;
        LayoutGroup.itemCount = _nowList.Count;
        if (LayoutGroup.itemCount > 0)
        {
            LayoutGroup.ScrollToItem(ThisUIData.ScrollIndex, false);
            LayoutGroup.itemIndexOffset = ThisUIData.ItemIndexOffset;
        }
    }
    /// <summary>
    /// Highlights only the card whose PID matches; passing string.Empty clears every card with a
    /// non-empty PID.
    /// </summary>
    void updateSelectLable(string pid)
    {
        BoxSmallCard[] cCardsCards = CardsContainer.GetComponentsInChildren<BoxSmallCard>();
        foreach (BoxSmallCard card in cCardsCards)
        {
            card.SetSelect(card.PID == pid);
        }
    }


    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {

        yield break;
    }
    /// <summary>
    /// Clears the saved scroll position so the next visit starts fresh.
    /// </summary>
    public override void EndStage()
    {
        ThisUIData.ScrollIndex = 0;
        ThisUIData.ItemIndexOffset = 0;
    }

    /// <summary>
    /// With no player loaded, this only clears the panel. Otherwise it empties the scroll view
    /// while the grant panel is shown.
    /// </summary>
    public void OnChosePlayer()
    {
        if (EaterCard.PID.ExIsNullOrEmpty())
        {
            _GrantPanel.Clear();
            return;
        }
        LayoutGroup.itemCount = 0;
        _GrantPanel.Show();
        _GrantMainObj.SetActive(false);
    }
    public void OnClickFilter()
    {
        PlayerClassifyUI.Show(ThisUIData.FilterData, UpdateSelectList, SortMsgType.NORMAL);
    }

    GrantUIData ThisUIData
    {
        get
        {
            return (GrantUIData)UIData;
        }
    }

    /// <summary>
    /// Rebuilds the list from the other source right away.
    /// </summary>
    public void OnToggle(bool isOn)
    {
        IsToggleOn = isOn;
        UpdateNowList();
    }
    public Action OnReturn
    {
        get
        {
            return () =>
            {
                GoReturn();
            };
        }
    }
    void GoReturn()
    {
        DebugEx.Log("GoReturn:", ThisUIData.CurrentStep);
        if (ThisUIData.CurrentStep == EnhanceUpStepType.Step1)
        {
            CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.TeamController));
        }
        else
        {
            CancelEaterCard();
        }
    }
    /// <summary>
    /// Selects the fixed ID "8" the same way a card click would.
    /// </summary>
    public void TestingClick()
    {
        string pid = "8";

        updateSelectLable(pid);
        SelectEater(pid);
    }
}
