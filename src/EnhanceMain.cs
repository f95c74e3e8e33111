/*
 * Runs the two-step hero enhancement screen. In Step1 the player picks a hero from a filtered
 * scrolling list. Picking one stores it as SelectPlayer, moves to Step2, shows EnhanceUpController
 * and empties the list. Cancelling, returning in Step2 or ReUpdate puts everything back to Step1.
 * The step, the selected player, the filter and the scroll position live in EnhanceUIData, which
 * EnhanceUpController reads through the same SID, so both classes see one shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using Common.Audio;
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using GuideBook;
using UniLinq;
using UnityEngine;
using UnityEngine.UI;

public class EnhanceMain : BaseUIStage
{
    #region 參數

    [HeavyDutyInspector.Comment("選單物件")] public ScrollRectV2 LayoutGroup;
    [HeavyDutyInspector.Comment("下方裝卡片容器")] public GameObject CardsContainer;
    [HeavyDutyInspector.Comment("篩選Title")] public Text SelectTitle;

    [HeavyDutyInspector.Comment("強化授予控制器")] public EnhanceUpController _EnhanceUpController;

    [HeavyDutyInspector.Comment("Step1 Gameobject")] public GameObject _EnhanceMainObj;

    [HeavyDutyInspector.Comment("下方列表 文字  請點選下方英雄||請點選下方糧食 ")]
    public Text _listTItleTxt;

    [HeavyDutyInspector.Comment("強化武將MaxIcon")] public GameObject _eaterCardMaxIcon;

    /// <summary>
    /// Player ids in display order; SetCardBox uses the list cell index directly as an index into
    /// this list.
    /// </summary>
    private List<string> _nowList;

    private int _totalCost;

    private double _totalExp;

    #endregion

    #region implement

    /// <summary>
    /// EnhanceUpController fetches its UI data with this same SID, which is why the two classes
    /// share state.
    /// </summary>
    public override SID NowSID { get { return SID.EnhanceController; } }

    #endregion

    #region 參數強化武將

    [HeavyDutyInspector.Comment("強化卡片位置")]
    public GameObject EaterPosition;

    private BoxSmallCard _eaterCard;

    public BoxSmallCard EaterCard
    {
        get
        {
            // The lookup is cached only once it finds a card; while EaterPosition has no
            // BoxSmallCard child, each access searches again and returns null.
            if (_eaterCard == null)
            {
                _eaterCard = EaterPosition.GetComponentInChildren<BoxSmallCard>();
            }

            return _eaterCard;
        }
    }

    #endregion


    public override void AwakeStage()
    {
        // The step is reset first because UpdateListTitle and GoReturn branch on it.
        ThisUIData.SetEnhanceUpStep(EnhanceUpStepType.Step1);

        // The title, the selection reset and the data fetch run only when connected; the scroll
        // reset below always runs.
        if (Engine.Net.NetManager.IsConnectToServer())
        {
            var stageInfo = new GuideBookPointerData(MainPageType.EDIT_TEAM, SubPageType.Enhance, 1);
            UITitle.CreateTitle(this.gameObject, PBSettingsV3.String[1201].Msg, OnReturn, stageInfo);
            ThisUIData.SelectPlayer = null;
            StartCoroutine(GetExchangeResourceInfo());
        }

        //設定返回時要 寫回之前的狀態
        ThisUIData.ScrollIndex = 0;
        ThisUIData.ItemIndexOffset = 0;
        PBAudio.Play(AudioID.BG_EditPage);
    }

    /// <summary>
    /// 取得交換可用強化資訊
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetExchangeResourceInfo()
    {
        // The list and buttons are built before the request is awaited, so the screen is already
        // filled while it waits.
        initInfo();
        UpdateListTitle();
        SwitchEnhanceStatus();

        yield return CoroutineV2.StartCoroutine(MainControl.GetExpExchangeInfo(ExpExchangeType.Enhance));

        // When exchange info is returned, the guide check is passed to the panel as a callback
        // instead of running at once; otherwise it runs immediately.
        if (ThisUIData.ExpExchangeResult != null)
        {
            ExpExchangePanel.addObject(ExpExchangeType.Enhance, PBSettingsV3.String[1221].Msg, ChcekGuideOperate);
        }
        else
        {
            this.ChcekGuideOperate();
        }
    }

    /// <summary>
    /// 檢查引導操作
    /// </summary>
    private void ChcekGuideOperate()
    {
        GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, SubPageType.Enhance);
    }

    /// <summary>
    /// 初始化資訊
    /// </summary>
    private void initInfo()
    {
        _nowList = new List<string>();
        _EnhanceMainObj.SetActive(true);
        _EnhanceUpController.Clear();
        _EnhanceUpController._EnhancePage.Hide();
    }

    /// <summary>
    /// 更新標題
    /// </summary>
    public void UpdateListTitle()
    {
        // The text depends only on whether the step is Step1; any other step shows the food
        // prompt.
        _listTItleTxt.text = (ThisUIData.CurrentStep != EnhanceUpStepType.Step1) ? "請點選下方糧食" : "請點選下方英雄";
    }

    #region 事件

    /// <summary>
    /// 點選返回
    /// </summary>
    public System.Action OnReturn
    {
        get
        {
            return () =>
            {
                GoReturn();
            };
        }
    }

    /// <summary>
    /// 進行返回動作
    /// </summary>
    private void GoReturn()
    {
        // In Step1, return leaves the screen; in any later step it only drops the chosen hero and
        // goes back to Step1.
        if (ThisUIData.CurrentStep == EnhanceUpStepType.Step1)
        {
            CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.TeamController));
        }
        else
        {
            CancelEaterCard();
        }
    }
    #endregion


    /// <summary>
    /// 設定每一個卡片資訊_for LayGroup
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
    public void SetCardBox(int index, GameObject go)
    {
        if (_nowList.Count < 0) return;
        // This stays in range because UpdateNowList sets LayoutGroup.itemCount to _nowList.Count.
        var pid = _nowList[index];
        var isHero = PlayerData.IsInNowTeam(pid);
        var isSelect = false;

        // The card matching the current eater is drawn as selected, so the highlight survives cell
        // reuse while scrolling.
        if (EaterCard != null)
        {
            isSelect = EaterCard.PID == pid;
        }

        go.GetComponent<BoxSmallCard>().SetBoxData(pid, clickBoxCard, isHero);
        go.GetComponent<BoxSmallCard>().SetSelect(isSelect);
        // The scroll position is saved on every cell fill so UpdateNowList can restore it later;
        // EndStage resets it to 0.
        ThisUIData.ScrollIndex = LayoutGroup.currentPageIndex;
        ThisUIData.ItemIndexOffset = LayoutGroup.itemIndexOffset;
    }

    /// <summary>
    /// 點選卡片
    /// </summary>
    /// <param name="param"></param>
    private void clickBoxCard(object[] param)
    {
        // Order matters: the highlight is set first, SelectEater then moves to Step2, and the
        // buttons are refreshed last against the new eater.
        var pid = (string)param[0];
        updateSelectLable(pid);
        SelectEater(pid);
        UpdateEnhanceInfo();
    }

    /// <summary>
    /// 更新強化等級資訊
    /// </summary>
    public void UpdateEnhanceInfo()
    {
        if (EaterCard.PlayerInfo != null)
        {
            var bornChk = EaterCard.PlayerInfo;
            // At the born level cap the Max icon shows and the button is enabled only while Born
            // is below the evolution limit for the hero's Star. For example, at the cap with Born
            // equal to that limit, the icon shows but the button stays disabled. Below the cap,
            // both the button and the icon are off.
            if (bornChk.Level >= PBSettingsV3.Fixed.GetMaxBornLevel(bornChk.Born))
            {
                // 強化武將滿等 可解放按鈕
                var isMaxBorn = bornChk.Born >= PBSettingsV3.Fixed.GetEvolutionMaxBornLv(bornChk.Star);
                _EnhanceUpController._enhanceBtn.interactable = !isMaxBorn;
                _eaterCardMaxIcon.SetActive(true);
            }
            else
            {
                _EnhanceUpController._enhanceBtn.interactable = false;
                _eaterCardMaxIcon.SetActive(false);
            }
        }
        else
        {
            _EnhanceUpController._enhanceBtn.interactable = false;
            _eaterCardMaxIcon.SetActive(false);
        }

        // The cost icons are hidden whenever no eater is set, even if PlayerInfo is present.
        var hideResources = EaterCard.PID.ExIsNullOrEmpty();
        _EnhanceUpController._costIcon.gameObject.SetActive(!hideResources);
        _EnhanceUpController._costCoinIcon.gameObject.SetActive(!hideResources);
    }

    /// <summary>
    /// 選擇武將
    /// </summary>
    /// <param name="pid"></param>
    private void SelectEater(string pid)
    {
        // The eater card is wired with CancelEaterCard as its click callback, so tapping it undoes
        // the selection.
        ThisUIData.SelectPlayer = new PlayerDB(pid, PlayerData.AllPlayers[pid]);

        // set eater card
        EaterCard.SetBoxData(pid, CancelEaterCard, false);
        OnChosePlayer();
    }
    #region 事件

    /// <summary>
    /// 取消被強化武將
    /// </summary>
    public void CancelEaterCard(object[] param = null)
    {
        // With no eater this is a no-op, so neither the step nor the page changes.
        if (EaterCard.PID.ExIsNullOrEmpty())
        {
            return;
        }
        // The step is reset before UpdateListTitle below reads it.
        ThisUIData.SetEnhanceUpStep(EnhanceUpStepType.Step1);
        EaterCard.ResetCard();
        ThisUIData.SelectPlayer = null;
        updateSelectLable(string.Empty);
        ClearSelectArea();
        _EnhanceMainObj.SetActive(true);
        _EnhanceUpController.Clear();
        _EnhanceUpController._EnhancePage.Hide();
        UpdateListTitle();
        SwitchEnhanceStatus();
    }

    /// <summary>
    /// 強化狀況
    /// </summary>
    public void ClearSelectArea()
    {
        UpdateEnhanceInfo();
    }

    /// <summary>
    /// 更換顯卡
    /// </summary>
    public void SwitchEnhanceStatus()
    {
        UpdateSelectList();
        UpdateEnhanceInfo();
    }
    #endregion

    /// <summary>
    /// 更新選卡資料
    /// </summary>
    private void UpdateSelectList()
    {
        if (SelectTitle != null)
        {
            SelectTitle.text = SortCardMethod.GetTitle(ThisUIData.FilterData.Type);
        }

        UpdateNowList();
    }

    /// <summary>
    /// 更新  for 強化完
    /// </summary>
    public void ReUpdate()
    {
        ThisUIData.SetEnhanceUpStep(EnhanceUpStepType.Step1);
        _EnhanceMainObj.SetActive(true);
        EaterCard.ResetCard();
        ThisUIData.SelectPlayer = null;
        initInfo();
        UpdateListTitle();
        SwitchEnhanceStatus();
    }

    /// <summary>
    ///更新目前選擇的卡池
    /// </summary>
    private void UpdateNowList()
    {
        // The filtered list is reordered so current team members come first, each group keeping
        // its filter order; for example, [a, b, c] with only b in the team becomes [b, a, c].
        _nowList = SortCardMethod.GetFilterList(CurrentHero, ThisUIData.FilterData);

        List<string> tempList = _nowList.Where(c => PlayerData.IsInNowTeam(c)).ToList();
        List<string> perList = _nowList.Where(c => !PlayerData.IsInNowTeam(c)).ToList();
        perList.ForEach(c =>
        {
            tempList.Add(c);
        });

        _nowList = tempList;


        LayoutGroup.itemCount = _nowList.Count;
        // The saved scroll page and offset are restored only when there are items to scroll to.
        if (LayoutGroup.itemCount > 0)
        {
            LayoutGroup.ScrollToItem(ThisUIData.ScrollIndex);
            LayoutGroup.itemIndexOffset = ThisUIData.ItemIndexOffset;
        }
    }

    /// <summary>
    /// 新增selectLable
    /// </summary>
    private void updateSelectLable(string pid)
    {
        // Only cards currently under CardsContainer are updated. Passing string.Empty deselects
        // every card whose PID is not empty.
        var allList = CardsContainer.GetComponentsInChildren<BoxSmallCard>();
        foreach (var card in allList)
        {
            card.SetSelect((card.PID == pid));
        }
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        yield break;
    }

    /// <summary>
    /// Leaving the stage clears the saved scroll so the next visit starts at the top.
    /// </summary>
    public override void EndStage()
    {
        ThisUIData.ScrollIndex = 0;
        ThisUIData.ItemIndexOffset = 0;
    }
    #region 事件

    /// <summary>
    /// 角色選擇後設定
    /// </summary>
    public void OnChosePlayer()
    {
        if (EaterCard.PID.ExIsNullOrEmpty())
        {
            return;
        }
        ThisUIData.SetEnhanceUpStep(EnhanceUpStepType.Step2);
        _EnhanceUpController.Show();
        _EnhanceMainObj.SetActive(false);
        // Setting the count to 0 empties the hero list while Step2 is shown.
        LayoutGroup.itemCount = 0;
        UpdateListTitle();
    }

    /// <summary>
    /// 點選顯示
    /// </summary>
    public void OnShow()
    {
        EaterCard.ResetCard();
        SwitchEnhanceStatus();
        updateSelectLable(string.Empty);
        ClearSelectArea();
    }

    public void OnEnhance()
    {

    }

    /// <summary>
    /// 點選選卡 - 屬性等條件
    /// </summary>
    public void OnClickFilter()
    {
        // UpdateSelectList is given as the callback, so the title and the list are rebuilt after
        // the filter changes.
        PlayerClassifyUI.Show(ThisUIData.FilterData, UpdateSelectList, SortMsgType.NORMAL);
    }
    #endregion

    /// <summary>
    /// 取得目前ui data
    /// </summary>
    private EnhanceUIData ThisUIData { get { return (EnhanceUIData)UIData; } }


    public void OnTOggle(bool isOn)
    {
        // Only the list source changes; the step and the selected eater are kept.
        IsOn = isOn;
        UpdateNowList();
    }

    List<string> CurrentHero
    {
        get
        {
            // When the toggle is on, the list comes from GetHeroListEnhanceLess instead of the
            // full hero list.
            if (IsOn)
            {
                return PlayerData.GetHeroListEnhanceLess;
            }
            return PlayerData.GetHeroList;
        }
    }

    bool IsOn { get; set; }
}
