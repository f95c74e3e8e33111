/*
 * Shows the store's general items six to a page. GetItemInfo asks the server for every store ID
 * only while MarketData.GeneralUpdateFlag is false, then sets the flag. It then recomputes the
 * page count and resets the page to 1, builds the six item slots on first use, and fills them from
 * MarketData.StoreItemList. Page state lives in the shared MarketUIData and is copied to the
 * controller's page selector, so the selector and UpdateItemByPage read the same CurrentPage.
 */
#region

using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using HeavyDutyInspector;
using UnityEngine;

#endregion

public class MarketGeneralPage : MonoBehaviour
{
    [Comment("道具Item")] public MarketItem MarketItemObj;

    [Comment("道具Space")] public GameObject ContentSpace;

    [Comment("Market Controller")] public MarketController _MarketController;

    /// <summary>
    /// Page size: the number of MarketItem slots built and the number of store items each page
    /// shows.
    /// </summary>
    private int itemNum = 6;

    private List<MarketItem> ItemList;

    public MarketUIData MarketData
    {
        get { return (MarketUIData) Common.Data.PBDatas.UIDatas.UI(SID.MarketController); }
    }

    public void Show()
    {
        CoroutineV2.StartCoroutine(GetItemInfo());
    }

    public IEnumerator GetItemInfo()
    {
        if (!MarketData.GeneralUpdateFlag)
        {
            yield return
                CoroutineV2.StartCoroutine(
                    MainControl.Instance.GetItemsInfo(Common.Settings.PBSettingsV3.Store.GetAllIDs()));
            MarketData.GeneralUpdateFlag = true;
        }
        Calculation();

        if (ItemList == null)
        {
            InitialItem();
        }
        UpdateItemByPage();
        gameObject.SetActive(true);
    }

    private void Calculation()
    {
        var itemCount = MarketData.StoreItemList.Count;
        // Ceiling division, for example 14 items give 14/6 = 2 full pages and a remainder of 2, so
        // 3 pages. An empty list gives 0 pages.
        int remainder = MarketData.StoreItemList.Count%itemNum;
        MarketData.CurrentPage = 1;
        MarketData.TotalPage = MarketData.StoreItemList.Count/itemNum;
        if (remainder > 0)
        {
            MarketData.TotalPage += 1;
        }
        _MarketController.pageSelectorCommom.TotalPage = MarketData.TotalPage;
        _MarketController.pageSelectorCommom.CurrentPage = MarketData.CurrentPage;
    }

    private void InitialItem()
    {
        ItemList = new List<MarketItem>();
        for (int i = 0; i < itemNum; i++)
        {
            if (i == 0)
            {
                // The first slot is the template instance itself, so the template is always one of
                // the six visible slots and is never cloned onto itself.
                ItemList.Add(MarketItemObj);
            }
            else
            {
                // Slots two to six are copies of the template, added as children of ContentSpace.
                GameObject child = ContentSpace.ExAddChild(MarketItemObj.gameObject);
                ItemList.Add(child.GetComponent<MarketItem>());
            }
        }
    }

    public void UpdateItemByPage()
    {
        // CurrentPage is 1-based. On page 3 the start index is 12, so with 14 items slots 0 and 1
        // show items 12 and 13, and slots 2 to 5 are hidden.
        int startIndex = (MarketData.CurrentPage - 1)*itemNum;

        for (int i = 0; i < itemNum; i++)
        {
            if (MarketData.StoreItemList.Count > startIndex + i)
            {
                ItemList[i].ResetUI(MarketData.StoreItemList[startIndex + i]);
                ItemList[i].gameObject.SetActive(true);
            }
            else
            {
                ItemList[i].SetHide();
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
