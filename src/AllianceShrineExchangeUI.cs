/*
 * Shows the shrine exchange list with the wish stone balance and a countdown to the next list
 * refresh, and handles buying an entry. init shows the cached item list from the shared shrine
 * data unless ExchangeFlag asks for a reload through RID463Request. updateUI starts the countdown
 * and sets the row count; the scroll view then calls SetShrineItem for each row, and each
 * AllianceShrineItem reports its clicks back to OnClickExchange. A purchase sends RID464Request,
 * applies the returned resources, shows the gained item and redraws the page. When the countdown
 * ends, or the stored time has already passed, the list is fetched again.
 */
using Assets.Common.Scripts.Net.Request;
using Common.Data;
using UnityEngine;
using UnityEngine.UI;
using Enums = Assets.Alliance.Scripts.Enums;
using Settings = Common.Settings;

/// <summary>
/// Alliance shrine exchange user interface.
/// </summary>
public class AllianceShrineExchangeUI : MonoBehaviour
{
    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
    public ScrollRectV2_Resource LayoutGroup;

    [HeavyDutyInspector.Comment("祝福石數量", HeavyDutyInspector.CommentType.Info)]
    public Text WishStoneTxt;

    [HeavyDutyInspector.Comment("刷新時間", HeavyDutyInspector.CommentType.Info)]
    public Text RefreshTxt;

    /// <summary>
    /// Seconds the current countdown started from.
    /// </summary>
    private float _refreshCount;
    /// <summary>
    /// The running countdown; clearTimer detaches and removes it before a new one starts and when
    /// the page is disabled.
    /// </summary>
    private ITimer _refreshTimer;

    /// <summary>
    /// 物件產生
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="parent">Parent.</param>
    public static GameObject addObject(GameObject parent)
    {
        // Returns null when the prefab cannot be loaded; init runs before the new object is
        // returned.
        var prefab = Resources.Load("Alliance/Prefab/AllianceShrineExchangeUI", typeof(GameObject)) as GameObject;

        if (prefab == null)
        {
            return null;
        }

        var root = parent.ExAddChild(prefab);

        var ui = root.transform.GetComponent<AllianceShrineExchangeUI>();

        ui.init();

        return root;
    }

    AllianceShrineData UIData { get { return Assets.Alliance.Scripts.AllianceConfig.ThisUIData.ShrineData; } }

    private void init()
    {
        // The main page sets ExchangeFlag after each RID461 reply, so a new list is requested
        // then; otherwise the cached list is shown.
        if (UIData.ExchangeFlag)
            updateInfoFromServer();
        else
            updateUI();
    }

    /// <summary>
    /// 更新個人資料
    /// </summary>
    private void updateUI()
    {
        WishStoneTxt.text = PBDatas.UserData.WishStone.ExFormatNumberWithComma();
        // Any earlier countdown is cleared so that only one timer updates RefreshTxt.
        clearTimer();
        if (UIData.RefreshTimeStamp.CeilDiff() > 0)
        {
            // The countdown runs the remaining seconds plus a small random extra from
            // RandomEx.GetInt(1, 3), so the refetch fires after the stored time has passed.
            _refreshCount = UIData.RefreshTimeStamp.CeilDiff() + RandomEx.GetInt(1, 3);
            _refreshTimer = TimerEx.Countdown(_refreshCount).On1Second(updateCount).OnCompleted(finishCount).Start();

            SetItemInfo();
        }
        else
        {
            // When no time is left, a fixed League string takes the countdown's place and a new
            // list is requested.
            RefreshTxt.text = Settings.PBSettingsV3.League.String[311].Msg;
            updateInfoFromServer();
        }
    }

    private void SetItemInfo()
    {
        LayoutGroup.itemCount = UIData.ItemList.Count;
    }

    /// <summary>
    /// 設置選單內容
    /// </summary>
    public void SetShrineItem(int index, GameObject go)
    {
        // The scroll view calls this for each row; OnClickExchange is passed down as the purchase
        // callback.
        go.GetComponent<AllianceShrineItem>().SetItemData(UIData.ItemList[index], OnClickExchange);
    }

    /// <summary>
    /// On Click Exchange
    /// </summary>
    public void OnClickExchange(int id)
    {
        CoroutineV2.Single(AllianceExchangeBuy(id)).Start(this);
    }

    /// <summary>
    /// Update info from server
    /// </summary>
    private void updateInfoFromServer()
    {
        CoroutineV2.Single(AllianceExchangeInfo()).Start(this);
    }

    /// <summary>
    /// On Click Donate
    /// </summary>
    public void OnClickDonate()
    {
        AllianceShrineUI.GoToTarget(Enums.ShrineUIType.DONATE);
    }

    /// <summary>
    /// Stopping the timer here keeps its callbacks from running while the page is hidden.
    /// </summary>
    private void OnDisable()
    {
        clearTimer();
    }

    private void updateCount(float obj)
    {
        RefreshTxt.text = ((int)obj).ExFormatTime();
    }

    /// <summary>
    /// When the countdown completes, the timer is cleared and a new list is requested, which
    /// redraws the page through updateUI.
    /// </summary>
    private void finishCount(float obj = 0)
    {
        clearTimer();
        updateInfoFromServer();
    }

    private void clearTimer()
    {
        if (_refreshTimer != null)
        {
            _refreshTimer.RemoveEvent(updateCount);
            _refreshTimer.RemoveEvent(finishCount);
            _refreshTimer.Remove();
        }
    }

    /// <summary>
    /// Alliance exchange info.
    /// </summary>
    private System.Collections.IEnumerator AllianceExchangeInfo()
    {
        DebugEx.Log("SendRID 463 : 神殿兌換清單");
        var req = new RID463Request();
        yield return Engine.Net.NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                var data = req.Result;
                // Clearing the flag before redrawing keeps later opens on the cached list until
                // the main page sets it again.
                UIData.ExchangeFlag = false;
                UIData.SetItemData(data["items"]);
                // "alive" holds the refresh time that updateUI later checks through CeilDiff.
                UIData.RefreshTimeStamp = (double)data["alive"];
                updateUI();
            }
            else
            {
                var error = 152;
                // Status 11 shows League string 185; any other failure shows string 152.
                if (req.Status == 11)
                    error = 185;
                CommonMessage.createOkUI(Settings.PBSettingsV3.League.String[error].Msg, null, string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// Alliance exchange buy
    /// </summary>
    private System.Collections.IEnumerator AllianceExchangeBuy(int id)
    {
        DebugEx.Log("SendRID 464 : 神殿兌換品項");
        var req = new RID464Request(id);
        yield return Engine.Net.NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                var data = req.Result;
                // The payment entries are applied through ResourceManager and the gained entries
                // through PBResource.
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(data["pay"]);
                Common.Resource.PBResource.ExAddResourceItemsFromServer(data["get"]);

                // Only the first gained entry is shown in the card display.
                IResourceItem item = Engine.Resource.ResourceManager.GetResoureItemFromServer(data["get"][0]);

                //展示抽卡畫面
                DrawCardShowUp.initialAndShow(MainControl.NowCanvas, item, false, null, DrawCardBg.None);

                //購買成功刷新畫面
                UIData.BuyItem(id);
                // BuyItem has already updated the shared list, so this redraw shows the new stock
                // and button states.
                updateUI();
            }
            else if(req.Status == 14)
            {
                // Status 14 shows the shared not-enough-space message instead of a League string.
                CommonMessage.NotEnoughPacketSpace();
            }
            else
            {
                var error = 152;
                CommonMessage.createOkUI(Settings.PBSettingsV3.League.String[error].Msg, null, string.Empty, string.Empty);
            }
        }
    }
}
