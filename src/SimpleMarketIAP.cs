/*
 * Shows a small gold-only store over the current canvas. Create requests the gold product state
 * and, in its callback, adds the prefab and calls Show. Show subscribes UpdateList to the gold
 * data's ALIVE_UPDATE event and fills the scroll view, while Cancel removes that subscription and
 * destroys the object. Rows reuse MarketDepositItem, whose purchase message arrives at
 * OnSendPurchaseMessage.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using Common.Settings;
using Engine.Message;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;


public class SimpleMarketIAP : MonoBehaviour
{
    #region Comment

    /// <summary>
    /// 無限捲軸
    /// </summary>
    [Comment("無限捲軸", CommentType.Info)]
    public ScrollRectV2 _ScrollRect;

    #endregion Comment

    #region 變數

    private DepositData UIData
    {
        // Reads the deposit stage's data on each access, so this view works from the same gold
        // data as MarketDepositController.
        get { return (DepositData)PBDatas.UIDatas.UI(SID.MarketDepositController); }
    }

    /// <summary>
    /// 實際顯示的列表
    /// </summary>
    private IList<InAppPurchaseData> _itemDataList;

    #endregion 變數

    public void Show()
    {
        UIData.GoldData.Event.AddCallback(DepositAliveType.ALIVE_UPDATE, UpdateList);
        UpdateList();
        DebugEx.Log("puchase item data count:", _itemDataList.Count);
    }

    /// <summary>
    /// 設定介面
    /// </summary>
    /// <param name="index"></param>
    /// <param name="panel"></param>
    public void SetItemInfo(int index, GameObject panel)
    {
        MarketDepositItem marketItem = panel.GetComponent<MarketDepositItem>();
        marketItem.SetData(_itemDataList[index]);
    }

    #region 靜態函式

    /// <summary>
    /// 顯示功能
    /// </summary>
    /// <returns></returns>
    public static IEnumerator Create()
    {
        GameObject prefab = null;
        GameObject obj = null;
        yield return CoroutineV2.StartCoroutine(((DepositData)PBDatas.UIDatas.UI(SID.MarketDepositController)).RequestProductState(InAppPurchaseType.GOLD, () =>
        {
            DebugEx.Log("顯示儲值小市集");
            prefab = Resources.Load("Market/Prefab/SimpleMarketIAP", typeof(GameObject)) as GameObject;
            obj = MainControl.NowCanvas.ExAddChild(prefab);
            obj.transform.GetComponent<SimpleMarketIAP>().Show();
        }));
    }

    #endregion 靜態函式

    #region 行為

    #region contentData

    /// <summary>
    /// 重整列表
    /// </summary>
    private void UpdateList(object[] param = null)
    {
        // Takes the gold list and sets the row count to its size. This runs on Show and on each
        // ALIVE_UPDATE.
        _itemDataList = UIData.GoldData.IAPDataList;
        _ScrollRect.itemCount = _itemDataList.Count;
    }

    #endregion contentData

    /// <summary>
    /// 取消購買
    /// </summary>
    public void Cancel()
    {
        // The callback must be removed before destroying, or the gold data event would keep a
        // handler for a destroyed view.
        UIData.GoldData.Event.RemoveCallback(DepositAliveType.ALIVE_UPDATE, UpdateList);
        Destroy(gameObject);
    }

    #endregion 行為

    #region 事件

    /// <summary>
    /// 成功購買後的回應
    /// </summary>
    /// <param name="param"></param>
    public void OnSendPurchaseMessage(params object[] param)
    {
        // No completion callback is passed here, unlike in the deposit stage.
        CoroutineV2.StartCoroutine(UIData.GoldData.Purchase((string)param[0]));
    }

    #endregion 事件
}
