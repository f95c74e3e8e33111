/*
 * Runs the market stage with a promotion page and a general page, showing one at a time according
 * to MarketData.NowMarketPage. ShowStage first waits for the promotion page to fetch its data. It
 * then opens the promotion tab if MarketData.ItemList has items, and the general tab otherwise.
 * Tab clicks switch pages through TabSwitch. The shared page selector reports changes through
 * OnSendPageChangedMessage, which stores the page in MarketData and has the visible page redraw
 * its items.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using Cyrevio.UI;
using Common.Audio;
using Common.Data;
using HeavyDutyInspector;
using UnityEngine;

public class MarketController : BaseUIStage
{
    #region Comment
    [Comment("1 促銷, 2 一般", CommentType.Info)]
    public TabButton[] TabButtons;
    public MarketGeneralPage GeneralPage;
    public MarketPromotionPage PromotionPage;

    /// <summary>
    /// 切頁
    /// </summary>
    [Comment("切頁", CommentType.Info)]
    public CommonPageSelector pageSelectorCommom;

    /// <summary>
    /// 切換頁數物件座標
    /// </summary>
    [Comment("切換頁數物件座標", CommentType.Info)]
    public GameObject SelectPagePosition;
    #endregion

    private void ShowPage()
    {
        if (MarketData.NowMarketPage == MarketPageType.General)
        {
            GeneralPage.Show();
            PromotionPage.Hide();
        }
        else
        {
            GeneralPage.Hide();
            PromotionPage.Show();
        }
    }

    /// <summary>
    /// 初始化切頁
    /// </summary>
    private void InitionPageSelector()
    {
        // The selector is built from its prefab under SelectPagePosition only when none is
        // assigned. ShowStage calls this method only in that same case, so the page numbers below
        // are copied on the first show.
        if (pageSelectorCommom == null)
        {
            GameObject prefabCommonSelector = Resources.Load<GameObject>(CommonPageSelector.ComonPrefabURL);
            pageSelectorCommom = SelectPagePosition.ExAddChild(prefabCommonSelector).GetComponent<CommonPageSelector>();
        }

        pageSelectorCommom.CurrentPage = MarketData.CurrentPage;
        pageSelectorCommom.TotalPage = MarketData.TotalPage;
    }

    /// <summary>
    /// 切頁面
    /// </summary>
    /// <param name="param"></param>
    private void OnSendPageChangedMessage(params object[] param)
    {
        // Copies the selector's page into MarketData before asking the visible page to redraw.
        MarketData.CurrentPage = pageSelectorCommom.CurrentPage;
        if (MarketData.NowMarketPage == MarketPageType.General) { GeneralPage.UpdateItemByPage(); }
        else { PromotionPage.UpdateItemByPage(); }
    }

    #region StageEvent

    public override void AwakeStage()
    {
        base.AwakeStage();
        if (Engine.Net.NetManager.IsConnectToServer())
        {
            UITitle.CreateTitle(this.gameObject, "市集", OnReturn, null);
            this.gameObject.transform.ExSetHighestOrder();
        }
        // The stage stays hidden after setup and is activated at the end of ShowStage, once the
        // data and tab are ready.
        gameObject.SetActive(false);

        //BGM
        PBAudio.Play(AudioID.BG_Market);
    }

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {

        if (this.pageSelectorCommom == null)
        {
            InitionPageSelector();
        }

        // 取得促銷列表
        yield return CoroutineV2.StartCoroutine(PromotionPage.WaitAndGetData());

        //按按鍵導向至促銷 or 一般
        if (MarketData.ItemList.Count == 0)
        {
            MarketData.NowMarketPage = MarketPageType.General;
        }
        else
        {
            MarketData.NowMarketPage = MarketPageType.Promotion;
        }
        // All tabs are cleared without firing their events, so TabSwitch does not run here; the
        // chosen page is shown directly by ShowPage instead.
        TabButtons.ForEach((c) => { c.IsOnWithoutDispatchEvent = false; });
        // Page values start at 1 while the array starts at 0, so a page value of 1 selects
        // TabButtons[0]. This matches the inspector note of 1 for promotion.
        TabButtons[(int)MarketData.NowMarketPage - 1].IsOnWithoutDispatchEvent = true;
        ShowPage();
        gameObject.SetActive(true);
    }
    #endregion

    #region Callback
    /// <summary>
    /// 切換類型
    /// </summary>
    public void TabSwitch(TabButton btn)
    {
        // The tab index comes from the button's name: 'Button2' becomes '2' and then 2, which is
        // cast to MarketPageType. A name with any other leftover text makes int.Parse throw.
        string txt = btn.name.Replace("Button", string.Empty); // 將按鈕名稱作字串的切割，把index抓出來
        int index = int.Parse(txt);
        MarketData.NowMarketPage = (MarketPageType)index;

        ShowPage();
    }
    #endregion

    #region Property

    public override SID NowSID { get { return SID.MarketController; } }

    /// <summary>
    /// 更新用對應StageData
    /// </summary>
    public MarketUIData MarketData
    {
        // Casts the stage's shared UIData, so the data registered for this stage must be a
        // MarketUIData.
        get { return (MarketUIData)UIData; }
    }
    #endregion

    #region Event
    /// <summary>
    /// 跳轉到卡牌
    /// </summary>
    public void GoCardPack()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CardPackController, SID.MarketController));
    }

    /// <summary>
    /// 關閉鈕
    /// </summary>
    public System.Action OnReturn
    {
        get
        {
            return () =>
            {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController));
            };
        }
    }
    public void OnClickIAP()
    {
        CoroutineV2.StartCoroutine(MarketDepositController.Show(SID.MarketController));
    }
    #endregion
}
