/*
 * A small popup store that lists the store items of one StoreType. Create checks the arguments and
 * that items are configured, then adds the prefab to the current canvas and calls Show. Show asks
 * the server for the simple item info, sets the scroll count from MarketData.StoreItemSimpleList,
 * and writes a title built from the store type. ScrollRectV2 callbacks feed ResetItem and
 * ResetPage, which fill cells from that same list and toggle the arrows. GoMarket opens the full
 * market scene and destroys the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Resource;
using System.Linq;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class SimpleMarket : MonoBehaviour
{
    public Text _txtDescribt;

    /// <summary> 無限捲軸 </summary>
    [Comment("無限捲軸")]
    public ScrollRectV2 ScrollRect;

    [Comment("提示箭頭 0:left, 1:right")]
    public GameObject[] Arrow;

    private Assets.Common.Scripts.Datas.UIData.MarketUIData MarketData { get { return (Assets.Common.Scripts.Datas.UIData.MarketUIData)Common.Data.PBDatas.UIDatas.UI(SID.MarketController); }}

    /// <summary>
    /// Returns null without creating anything when BUY_RESOURCE has no resource type, or when no
    /// store IDs match the type.
    /// </summary>
    public static GameObject Create(StoreType storeType, ResourceItemType sourceType = ResourceItemType.NONE)
    {
        // 資源類型不可為空
        if(storeType == StoreType.BUY_RESOURCE && sourceType == ResourceItemType.NONE)
        {
            DebugEx.LogError("小市集取得資源, 未設定資源類型!");
            return null;
        }

        int count = PBSettingsV3.Store.GetIDsByType(storeType, sourceType).Count;
        if(count == 0)
        {
            DebugEx.Log("無任何小市集");
            return null;
        }
        // The prefab is loaded from Resources and made a child of MainControl.NowCanvas before
        // Show is called on its SimpleMarket.
        UnityEngine.Object asset = Resources.Load("Market/Prefab/SimpleMarket", typeof(GameObject));
        var go = MainControl.NowCanvas.ExAddChild(asset as GameObject);
        go.transform.GetComponent<SimpleMarket>().Show(storeType, sourceType);
        return go;
    }
    
    public void Show(StoreType storeType, ResourceItemType sourceType = ResourceItemType.NONE)
    {
        CoroutineV2.StartCoroutine(GetItemListAndShowPage(storeType, sourceType));
    }

    private IEnumerator GetItemListAndShowPage(StoreType storeType, ResourceItemType sourceType = ResourceItemType.NONE)
    {
        string strTitle = string.Empty;

        var itemNum = PBSettingsV3.Store.GetIDsByType(storeType, sourceType).Count;
        if (itemNum == 0)
        {
            ScrollRect.itemCount = 0;
        }
        else
        {
            List<StoreItem> items = new List<StoreItem>();
            yield return CoroutineV2.StartCoroutine(MainControl.Instance.GetSimpleItemsInfo(PBSettingsV3.Store.GetIDsByType(storeType, sourceType)));

            // The scroll count comes from the list the server fill produced, not from the
            // configured ID count above, so the two counts can differ.
            ScrollRect.itemCount = MarketData.StoreItemSimpleList.Count;
        }

        // The title is the CnName of the resource the store refills. BUY_RESOURCE has a title only
        // for MONEY, CARD_SLOT and FRIEND_SLOT, and any other resource leaves an empty title.
        switch (storeType)
        {
            case StoreType.RESTORE_STAMINA:
                strTitle = PBSettingsV3.Basic[(int) ResourceItemType.STAMINA].CnName;
                break;
            case StoreType.ADD_CROSS:
                strTitle = PBSettingsV3.Basic[(int) ResourceItemType.CROSS_POINT].CnName;
                break;
            case StoreType.ADD_INTERNAL:
                strTitle = PBSettingsV3.Basic[(int) ResourceItemType.INTERNATIONAL_POINT].CnName;
                break;
            case StoreType.ROB_PROTECT:
                strTitle = PBSettingsV3.Basic[(int) ResourceItemType.ROB_PROTECT].CnName;
                break;
            case StoreType.BUY_RESOURCE:

                if(sourceType == ResourceItemType.MONEY || sourceType == ResourceItemType.CARD_SLOT || sourceType == ResourceItemType.FRIEND_SLOT)
                    strTitle = PBSettingsV3.Basic[(int) sourceType].CnName;
                break;
        }

        _txtDescribt.text = PBSettingsV3.Store.StringStore[2018].Msg.ExCombineString(strTitle);

        // With two or fewer items both arrows are hidden once the list is known.
        if(ScrollRect.itemCount <= 2)
            Arrow.ForEach(e => e.SetActive(false));
    }

    public void GoMarket()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ClearLastScene());
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MarketController, PBStage.SubUISID));
        Cancel();
    }

    public void ResetItem(int itemIndex, GameObject obj)
    {
        MarketItem item = obj.GetComponent<MarketItem>();
        // The list is filled only after the server call in Show, so a cell callback that comes
        // earlier is skipped with a warning.
        if (MarketData.StoreItemSimpleList == null)
        {
            DebugEx.LogWarning("err 道具列表尚未建立!!");
            return;
        }
        if (item != null)
        {
            if (itemIndex >= MarketData.StoreItemSimpleList.Count)
            {
                DebugEx.LogWarning("err 更新道具: 數量Index不符合");
            }
            else
            {
                item.ResetUI(MarketData.StoreItemSimpleList[itemIndex]);
            }
        }
    }

    public void ResetPage(int itemIndex, GameObject obj)
    {
        // With more than three items both arrows are hidden. Otherwise the left arrow shows for an
        // index above 0, and the right arrow only for index 4.
        if (MarketData.StoreItemSimpleList.Count > 3)
        {
            Arrow.ForEach(c => c.SetActive(false));
            return;
        }

        Arrow[0].SetActive(itemIndex > 0);
        Arrow[1].SetActive(itemIndex > 3 && itemIndex < 5);
    }

    /// <summary> 取消Button </summary>
    public void Cancel()
    {
        // Unity's Destroy takes effect after the current update loop, so the coroutines GoMarket
        // has just started still run.
        Destroy(this.gameObject);
    }
}
