/*
 * Builds the exchange panel with one ExpExchangeItem per attribute: four for Enhance, three
 * otherwise. It adds the server's granted items, clears the stored result and starts every item's
 * flight at the same time. A timer based on the largest food count marks the panel finished.
 * OnSkip first cancels the flights; a later press closes the panel and runs the callback.
 */
using UnityEngine;
using System.Collections;
using HeavyDutyInspector;
using System.Collections.Generic;
using Common.Data;
using UnityEngine.UI;
using DG.Tweening;
using Engine;
using System.Linq;
using Assets.Common.Scripts.Datas.UIData;


public class ExpExchangePanel : MonoBehaviour
{
    [Comment("主資源物件List", CommentType.Info)]
    List<ExpExchangeItem> ExchangeItemList;

    [Comment("主資源物件", CommentType.Info)]
    public ExpExchangeItem ExchangeItem;

    [Comment("主資源物件Parent", CommentType.Info)]
    public GameObject ExchangeItemContainer;

    [Comment("Title", CommentType.Info)]
    public Text TitleTxt;

    bool FinishFlag { get; set; }
    int TotalNum { get; set; }

    System.Action CallBack;

    public Sprite[] Enhance;

    //用來呼叫的func
    public static void addObject(ExpExchangeType type, string title, System.Action callBack)
    {
        // The panel is created asynchronously under the current canvas and is initialized only
        // once it exists.
        var obj = Resources.Load("prefabs/ResourceItem/ExpExchange/ExpExchangePanel") as GameObject;
        MainControl.NowCanvas.ExAddChildAsync(obj, (go) =>
        {
            var com = go.transform.GetComponent<ExpExchangePanel>();
            com.init(type, title, callBack);
        });
    }

    void init(ExpExchangeType type, string title, System.Action callBack)
    {
        CallBack = callBack;
        TotalNum = type == ExpExchangeType.Enhance ? 4 : 3;

        ExchangeItemList = new List<ExpExchangeItem>();

        TitleTxt.text = title;

        // The existing ExchangeItem serves as the first column and is cloned for the rest;
        // attribute indexes start at 1.
        for (var i = 0; i < TotalNum; i++)
        {
            if (i == 0)
            {
                ExchangeItem.Initial(type, i + 1);
                ExchangeItemList.Add(ExchangeItem);
            }
            else
            {
                var go = ExchangeItemContainer.ExAddChild(ExchangeItem.gameObject);
                var com = go.GetComponent<ExpExchangeItem>();
                com.Initial(type, i + 1);
                ExchangeItemList.Add(com);
            }
        }

        //給玩家加木頭，和靈魂石
        Json result = null;
        if (type == ExpExchangeType.Enhance)
        {
            result = ((EnhanceUIData)PBDatas.UIDatas.UI(SID.EnhanceController)).ExpExchangeResult["get"];

            // Granted items are added only when the get entry converts to true. The stored result
            // is cleared afterwards in both cases, which is why the items read it first.
            if ((bool)result)
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(result);
            ((EnhanceUIData)PBDatas.UIDatas.UI(SID.EnhanceController)).ExpExchangeResult = null;
        }
        else
        {
            result = ((GrantUIData)PBDatas.UIDatas.UI(SID.GrantController)).ExpExchangeResult["get"];

            if ((bool)result)
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(result);

            ((GrantUIData)PBDatas.UIDatas.UI(SID.GrantController)).ExpExchangeResult = null;
        }

        ExchangeItemList.ForEach(c =>
        {
            this.StartCoroutine(c.PlayFlying());
        });

        // The finish wait follows the column with the most foods, at 0.7 s per food; five foods
        // give 3.5 s.
        var tempList = ExchangeItemList.OrderByDescending(c => c.FoodsCount).ToList();
        this.StartCoroutine(CheckFinish(tempList[0].FoodsCount));
    }

    public IEnumerator CheckFinish(int total)
    {
        var nTime = 0.7f * total;
        yield return new WaitForSeconds(nTime);
        FinishFlag = true;
        ExchangeItemList.ForEach(c => { c.FadeOutTotalTxt(); });
    }

    /// <summary>
    /// A press before the panel is finished cancels all flights and marks it finished. Any press
    /// after that closes the panel.
    /// </summary>
    public void OnSkip()
    {
        if (FinishFlag)
            OnClose();
        else
        {
            FinishFlag = true;
            ExchangeItemList.ForEach(c => c.CancelFlying());
        }
    }

    void OnClose()
    {
        if (CallBack != null)
            CallBack();

        Destroy(this.gameObject);
    }


}
