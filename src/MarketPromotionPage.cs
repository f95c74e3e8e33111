/*
 * Shows the store's promotions one per page. While enabled, it listens for app restore and the
 * MarketData TIMES_UP event, and both lead to UpdateTimeData, which reloads only when connected.
 * GetPtomotionData fetches the list through RID103 only while PromotionUpdateFlag is false, then
 * resets the page to 1. It sets the page count to the number of promotions and hands the current
 * one to the single PromotionItem. UpdatePromotionTime rebuilds MarketData's promotion list,
 * ordered by each promotion's configured UpTime with the newest first.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Resource;
using Assets.Common.Scripts.Datas.UIData;
using Engine;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using Common.Settings;

#endregion

public class MarketPromotionPage : MonoBehaviour
{
    // 優惠的時間需要排序
    public class PromotionSimpleStruc
    {
        public int Id;
        public string UpTime;

        public PromotionSimpleStruc(int id, string upTime)
        {
            Id = id;
            UpTime = upTime;
        }
    }

    public class UpTimeComparer : IComparer<PromotionSimpleStruc>
    {
        /// <summary>
        /// Returns 1 when x is earlier, so a sort puts later UpTime values first. A string that
        /// fails to parse leaves the default DateTime, which is the earliest possible value, so
        /// such entries sort last.
        /// </summary>
        public int Compare(PromotionSimpleStruc x, PromotionSimpleStruc y)
        {
            DateTime timeA;
            DateTime.TryParseExact(x.UpTime, "yyyyMMddHHmmss", null, 0, out timeA);
            DateTime timeB;
            DateTime.TryParseExact(y.UpTime, "yyyyMMddHHmmss", null, 0, out timeB);
            if (timeA < timeB)
            {
                return 1;
            }
            if (timeA == timeB)
            {
                return 0;
            }
            return -1;
        }
    }


    [Comment("Market Controller")] public MarketController _MarketController;

    [Comment("PromotionItem")] public PromotionItem _PromotionItem;

    public MarketUIData MarketData
    {
        get
        {
            return (MarketUIData) Common.Data.PBDatas.UIDatas.UI(SID.MarketController);
        }
    }

    private void OnEnable()
    {
        // Every subscription here is removed in OnDisable, so a hidden page does not reload on
        // restore or TIMES_UP.
        ApplicationEx.OnAppRestore += ResetTimeData;
        MarketData.Event.AddCallback(PromotionEventType.TIMES_UP, UpdateTimeData);
    }

    private void OnDisable()
    {
        ApplicationEx.OnAppRestore -= ResetTimeData;
        MarketData.Event.RemoveCallback(PromotionEventType.TIMES_UP, UpdateTimeData);
    }


    public IEnumerator WaitAndGetData()
    {
        yield return CoroutineV2.StartCoroutine(GetPtomotionData());
    }


    public void Show()
    {
        CoroutineV2.StartCoroutine(WaitAndGetData());
    }

    public IEnumerator GetPtomotionData()
    {
        if (!MarketData.PromotionUpdateFlag)
        {
            yield return CoroutineV2.StartCoroutine(UpdatePromotionTime());
        }
        MarketData.CurrentPage = 1;
        // Each promotion is its own page, so an empty list gives a TotalPage of 0.
        MarketData.TotalPage = MarketData.ItemList.Count;
        _MarketController.pageSelectorCommom.TotalPage = MarketData.TotalPage;
        _MarketController.pageSelectorCommom.CurrentPage = MarketData.CurrentPage;
        UpdateItemByPage();
        base.gameObject.SetActive(true);
        yield break;
    }

    public void UpdateItemByPage()
    {
        // With no promotions the item is updated with null, which shows its empty mask.
        if (MarketData.ItemList.Count == 0)
        {
            _PromotionItem.OnUpdate();
        }
        else
        {
            // CurrentPage is 1-based, so page 1 reads index 0.
            int num = MarketData.CurrentPage - 1;
            _PromotionItem.OnUpdate(MarketData.ItemList[num]);
        }
    }

    public void Hide()
    {
        base.gameObject.SetActive(false);
    }

    public IEnumerator UpdatePromotionTime()
    {
        RID103Request req = new RID103Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            // Status 0 replaces the whole list. Status 11 only empties it. Any other status leaves
            // the list as it was.
            if (req.Status == 0)
            {
                MarketData.ReSetPromotionList();
                Json iter = req.Result;
                List<PromotionSimpleStruc> temp = new List<PromotionSimpleStruc>();
                foreach (string key in iter["item"].Keys)
                {
                    int keyId = Convert.ToInt32(key);
                    // Keys from the server that have no row in the Promotion settings are dropped,
                    // because the sort needs the configured UpTime.
                    if (Common.Settings.PBSettingsV3.Store.Promotion.ContainsRow(keyId))
                    {
                        temp.Add(new PromotionSimpleStruc(keyId, PBSettingsV3.Store.Promotion[keyId].UpTime));
                    }
                }
                UpTimeComparer comparer = new UpTimeComparer();
                temp.Sort(comparer);
                for (int index = 0; index < temp.Count; index++)
                {
                    string id = temp[index].Id.ToString();
                    // Entry [0] and entry [1] of each item's server array become the second and
                    // third arguments of PromotionStruct, in that order.
                    PromotionStruct info = new PromotionStruct(Convert.ToInt32(id), req.Result["item"][id][0].IntValue,
                                                               req.Result["item"][id][1].IntValue);
                    MarketData.PromoAdd(info);
                }
                TimerEx.RemoveTimer(this);
                MarketData.PromoAlive = req.Result["alive"].IntValue;
            }
            // 沒找到列表
            else if (req.Status == 11)
            {
                MarketData.ReSetPromotionList();
            }
        }
        // The flag is set whatever the result, even after a failed request, so GetPtomotionData
        // skips the request while the flag stays true.
        MarketData.PromotionUpdateFlag = true;
    }

    public void ResetTimeData()
    {
        UpdateTimeData(null);
    }

    public void UpdateTimeData(object[] param = null)
    {
        // Without a server connection the event is ignored, and no page reset happens either.
        if (NetManager.IsConnectToServer())
        {
            CoroutineV2.StartCoroutine(GetPtomotionData());
            DebugEx.Log(new object[]
            {
                "++++++++++++++++++++++++="
            });
        }
    }
}
