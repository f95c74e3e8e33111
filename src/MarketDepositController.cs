/*
 * Shows purchasable products in pages of six, switching between a gold list and a package list
 * held in DepositData. The static Show requests the state of every product type before opening the
 * stage, and ShowStage starts on the gold list. SwitchType moves the ALIVE_UPDATE subscription to
 * the new type, updates the title, switch button, page selector and description, then fills the
 * visible page through SwitchPage. The scroll view pulls each row through SetBannerInfo. Purchases
 * come up from items as OnSendPurchaseMessage and go to the current type's data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using Common.Data;
using Common.Settings;
using Engine.IAP;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ：Market / 儲值介面(IAP=InAppPurchase)
/// </summary>
public class MarketDepositController : BaseUIStage
{
    /// <summary>
    /// 每頁最多顯示數量
    /// </summary>
    private const int MAX_ITEMS_IN_PAGE = 6;

    #region Comment

    /// <summary>
    /// 無限捲軸
    /// </summary>
    [Comment("無限捲軸", CommentType.Info)]
    public ScrollRectV2 _ScrollRect;

    /// <summary>
    /// 儲值說明文字
    /// </summary>
    [Comment("儲值說明文字", CommentType.Info)]
    public Text _TxDescription;

    /// <summary>
    /// 切類型按鈕
    /// </summary>
    [Comment("切類型按鈕", CommentType.Info)]
    public GameObject _ObjSwitchPage;

    /// <summary>
    /// 切頁器位置
    /// </summary>
    [Comment("切頁器位置", CommentType.Info)]
    public GameObject _PageSelectorSpace;

    /// <summary>
    /// 切頁器Prefab
    /// </summary>
    [Comment("切頁器Prefab", CommentType.Info)]
    public GameObject _PageSelector;

    #endregion Comment

    #region 變數

    /// <summary>
    /// 實際顯示的列表
    /// </summary>
    private IList<InAppPurchaseData> _displayList;

    /// <summary>
    /// 現在的UIData
    /// </summary>
    public DepositData ThisUIData
    {
        get { return (DepositData)UIData; }
    }

    public override SID NowSID { get { return SID.MarketDepositController; } }

    /// <summary>
    /// 現在分頁
    /// </summary>
    private static InAppPurchaseType _currenPage = InAppPurchaseType.GOLD;

    /// <summary>
    /// 關閉按鈕後隨便塞個Title資訊
    /// </summary>
    private GameObject _objTitle;

    #endregion 變數

    #region:[AwakeStage]

    /// <summary>
    /// 關閉鈕回地圖
    /// </summary>
    public Action OnReturn
    {
        get
        {
            return () =>
            {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MapController));
            };
        }
    }

    public override void AwakeStage()
    {
        base.AwakeStage();
        if (NetManager.IsConnectToServer())
        {
            _objTitle = UITitle.CreateTitle(this.gameObject, PBSettingsV3.IAP.String[4].Msg, OnReturn, null);
            this.gameObject.transform.ExSetHighestOrder();
        }
        // Adds the page selector prefab under its holder. SwitchType and SwitchPage later find it
        // with GetComponentInChildren.
        _PageSelectorSpace.ExAddChild(_PageSelector);
        _displayList = new List<InAppPurchaseData>();
        gameObject.SetActive(false);
    }

    #endregion [AwakeStage]

    /// <summary>
    /// 取得活動列表資料
    /// </summary>
    public static System.Collections.IEnumerator Show(SID lastStage = SID.NONE)
    {
        // The stage is opened from the completion callback of the product state request, after the
        // request for all types has been made.
        yield return CoroutineV2.StartCoroutine(((DepositData)PBDatas.UIDatas.UI(SID.MarketDepositController)).RequestProductState(InAppPurchaseType.ALL, () =>
        {
            DebugEx.Log("顯示儲值");
            CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MarketDepositController, lastStage));
        }));
    }

    #region [ShowStage]

    public override System.Collections.IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        SwitchType(InAppPurchaseType.GOLD);
        gameObject.SetActive(true);
        yield break;
    }

    #endregion [ShowStage]

    public override void EndStage()
    {
        base.EndStage();
        // Unsubscribes from the type still selected, so the data event stops calling SwitchPage
        // after the stage ends.
        ThisUIData.GetDataByType(_currenPage).Event.RemoveCallback(DepositAliveType.ALIVE_UPDATE, SwitchPage);
    }

    /// <summary>
    /// 設定介面
    /// </summary>
    /// <param name="index"></param>
    /// <param name="panel"></param>
    public void SetBannerInfo(int index, GameObject panel)
    {
        MarketDepositItem marketItem = panel.GetComponent<MarketDepositItem>();
        // index is the row within the current page, not within the full list, since _displayList
        // holds only that page.
        marketItem.SetData(_displayList[index]);
    }

    #region contentData

    /// <summary>
    /// 重整列表
    /// </summary>
    private void UpdateList()
    {
        // Only resets the row count from the page already in _displayList; it does not rebuild
        // that page.
        _ScrollRect.itemCount = _displayList.Count;
    }

    /// <summary>
    /// 切換類型(禮包, 儲值)
    /// </summary>
    /// <param name="pageType"></param>
    private void SwitchType(InAppPurchaseType pageType)
    {
        // The callback is removed from the old type before _currenPage changes, or it would stay
        // on that type's event. _currenPage is static, so the type chosen last carries over to the
        // next time the stage is shown.
        ThisUIData.GetDataByType(_currenPage).Event.RemoveCallback(DepositAliveType.ALIVE_UPDATE, SwitchPage);
        _currenPage = pageType;
        InAppPurchaseTypeData iapTypeData = ThisUIData.GetDataByType(_currenPage);
        // The title string index is offset by the integer value of the type.
        _objTitle.GetComponent<UITitle>().Title.text = PBSettingsV3.IAP.String[3 + (int)_currenPage].Msg;
        // On gold with no packages at all, the switch button is hidden because there is nothing to
        // switch to.
        if (_currenPage == InAppPurchaseType.GOLD && ThisUIData.PackageData.IAPDataList.Count == 0)
        {
            _ObjSwitchPage.SetActive(false);
        }
        else
        {
            _ObjSwitchPage.GetComponentInChildren<Text>().text = _currenPage != InAppPurchaseType.GOLD ? PBSettingsV3.IAP.String[4].Msg : PBSettingsV3.IAP.String[5].Msg;
            _ObjSwitchPage.SetActive(true);
        }
        // Integer division rounds down: 13 items give (12 / 6) + 1 = 3 pages, and 6 items give 1.
        // With 0 items, C# truncates -1 / 6 toward zero, so the result is still 1 page.
        int totalPage = ((iapTypeData.IAPDataList.Count - 1) / MAX_ITEMS_IN_PAGE) + 1;
        CommonPageSelector pageSelector = _PageSelectorSpace.GetComponentInChildren<CommonPageSelector>();
        pageSelector.TotalPage = totalPage;
        pageSelector.CurrentPage = 1;
        _PageSelectorSpace.gameObject.SetActive(totalPage > 1);
        int stringId = ThisUIData.GetDataByType(_currenPage).ActStringId;
        // Default descriptions are written only when the type has no activity string id (-1);
        // otherwise the text is left as it was.
        if (stringId == -1)
        {
            _TxDescription.text = _currenPage != InAppPurchaseType.GOLD ? PBSettingsV3.IAP.String[201].Msg : PBSettingsV3.IAP.String[101].Msg;
        }
        // Subscribing before SwitchPage means later ALIVE_UPDATE events refill the current page.
        iapTypeData.Event.AddCallback(DepositAliveType.ALIVE_UPDATE, SwitchPage);
        SwitchPage();
    }

    /// <summary>
    /// 換頁
    /// </summary>
    /// <param name="param"></param>
    public void SwitchPage(object[] param = null)
    {
        _displayList.Clear();
        int totalItems = ThisUIData.GetDataByType(_currenPage).IAPDataList.Count;
        int displayIndex = 0;
        int currentPage = _PageSelectorSpace.GetComponentInChildren<CommonPageSelector>().CurrentPage;
        IList<InAppPurchaseData> list = ThisUIData.GetDataByType(_currenPage).IAPDataList;
        for (int i = 0; i < MAX_ITEMS_IN_PAGE; i++)
        {
            // Page 2 covers positions 6 to 11. The loop stops at the first position past the end,
            // so the last page may have fewer rows.
            displayIndex = ((currentPage - 1) * MAX_ITEMS_IN_PAGE) + i;
            if (displayIndex < totalItems)
            {
                _displayList.Add(list[displayIndex]);
            }
            else
            {
                break;
            }
        }
        _ScrollRect.itemCount = _displayList.Count;
    }

    #endregion contentData

    #region Message

    /// <summary>
    /// 成功購買後的回應
    /// </summary>
    /// <param name="param"></param>
    public void OnSendPurchaseMessage(params object[] param)
    {
        // param[0] is the product id sent by the item, and UpdateList is handed to the purchase as
        // its callback.
        CoroutineV2.StartCoroutine(ThisUIData.GetDataByType(_currenPage).Purchase((string)param[0], UpdateList));
    }

    public void OnSendPageChangedMessage(params object[] param)
    {
        SwitchPage();
    }

    /// <summary>
    /// 切換類型
    /// </summary>
    public void OnSwitchPage()
    {
        if (_currenPage == InAppPurchaseType.GOLD)
        {
            SwitchType(InAppPurchaseType.PACKAGE);
        }
        else
        {
            SwitchType(InAppPurchaseType.GOLD);
        }
    }

    #endregion Message
}
