/*
 * Shows the alliance shrine's donation level, progress toward the next level, a downgrade warning,
 * the wish stone balance and the countdown to the exchange list refresh, with buttons that open
 * the donate and exchange pages. init draws from cached shrine data, or first fetches it through
 * RID461Request when UpdteFlag is set. init also subscribes itself to RequestUpdata.RidRequest461,
 * so that event redraws the page. clearInfo drops the subscription and the timer both on disable
 * and at the start of each init. The level is worked out from TotalDonate against the thresholds
 * in Level[28].
 */
using System.Collections.Generic;
using Common.Data;
using UnityEngine;
using UnityEngine.UI;
using Assets.Common.Scripts.Net.Request;
using Enums = Assets.Alliance.Scripts.Enums;
using Settings = Common.Settings;

/// <summary>
/// Alliance shrine main user interface.
/// </summary>
public class AllianceShrineMainUI : MonoBehaviour
{
    [HeavyDutyInspector.Comment("目前幾階文字", HeavyDutyInspector.CommentType.Info)]
    public Text LadderTxt;

    [HeavyDutyInspector.Comment("目前/下一階數值", HeavyDutyInspector.CommentType.Info)]
    public Text LadderPercentTxt;

    [HeavyDutyInspector.Comment("下一階級", HeavyDutyInspector.CommentType.Info)]
    public Text NextLadderTxt;

    [HeavyDutyInspector.Comment("資訊文字", HeavyDutyInspector.CommentType.Info)]
    public Text InfoTxt;

    [HeavyDutyInspector.Comment("百分比", HeavyDutyInspector.CommentType.Info)]
    public Image UILadderBar;

    [HeavyDutyInspector.Comment("祝福石數量", HeavyDutyInspector.CommentType.Info)]
    public Text WishStoneTxt;

    [HeavyDutyInspector.Comment("刷新時間", HeavyDutyInspector.CommentType.Info)]
    public Text RefreshTxt;

    [HeavyDutyInspector.Comment("降階提示", HeavyDutyInspector.CommentType.Info)]
    public GameObject DowngradeTxt;

    /// <summary>
    /// Seconds the current countdown started from; it is rebuilt on each setExchangeInfo call.
    /// </summary>
    private float _refreshCount;
    private ITimer _refreshTimer;

    /// <summary>
    /// 物件生成
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="parent">Parent.</param>
    public static GameObject addObject(GameObject parent)
    {
        var prefab = Resources.Load("Alliance/Prefab/AllianceShrineMainUI", typeof(GameObject)) as GameObject;

        if (prefab == null)
        {
            return null;
        }

        var root = parent.ExAddChild(prefab);

        var ui = root.transform.GetComponent<AllianceShrineMainUI>();

        ui.init();

        return root;
    }

    /// <summary>
    /// 最後清除timer與更新事件
    /// </summary>
    private void OnDisable()
    {
        // Unsubscribing here keeps the RID461 event from reaching a hidden page.
        clearInfo();
    }

    private void clearInfo()
    {
        clearTimer();
        RequestUpdata.RidRequest461 -= init;
    }
    
    /// <summary>
    /// 初始化
    /// </summary>
    private void init()
    {
        // Removing the handler before adding it again keeps repeated init calls from stacking
        // subscriptions.
        clearInfo();
        if (UIData.UpdteFlag)
            updateInfoFromServer();
        else
            updateUI();

        RequestUpdata.RidRequest461 += init;
    }

    /// <summary>
    /// 跟server抓資料
    /// </summary>
    private void updateInfoFromServer()
    {
        CoroutineV2.Single(AllianceShrineInfo()).Start(this);
    }

    /// <summary>
    /// 更新畫面
    /// </summary>
    private void updateUI()
    {
        setDonateInfo();
        setExchangeInfo();
    }

    /// <summary>
    /// 設定兌換資訊
    /// </summary>
    private void setExchangeInfo()
    {
        //更新祝福石數量
        WishStoneTxt.text = PBDatas.UserData.WishStone.ExFormatNumberWithComma();

        //設定刷新時間
        clearTimer();
        if (UIData.RefreshTimeStamp.CeilDiff() > 0)
        {
            // As on the exchange page, the countdown adds a small random extra to the remaining
            // seconds before the refetch.
            _refreshCount = UIData.RefreshTimeStamp.CeilDiff() + RandomEx.GetInt(1, 3);
            _refreshTimer = TimerEx.Countdown(_refreshCount).On1Second(updateCount).OnCompleted(finishCount).Start();
        }
        else
        {
            RefreshTxt.text = Settings.PBSettingsV3.League.String[306].Msg.ExCombineString(Settings.PBSettingsV3.League.String[311].Msg);
            // Fetching again ends in updateUI, which redraws this whole page once the reply
            // arrives.
            updateInfoFromServer();
        }
    }

    /// <summary>
    /// 更新時間
    /// </summary>
    private void updateCount(float obj)
    {
        RefreshTxt.text = Settings.PBSettingsV3.League.String[306].Msg.ExCombineString(((int)obj).ExFormatTime());
    }

    /// <summary>
    /// 最後一秒跟server要資料重整畫面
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
    /// 設定捐贈資訊
    /// </summary>
    private void setDonateInfo()
    {

        //  計算階級
        var ladderInfo = LadderInfo();
        string first = Settings.PBSettingsV3.League.String[308].Msg;
        string second = Settings.PBSettingsV3.League.String[309].Msg;

        float rate;

        //  是否下一次降階時將會降階
        bool isLadderDown = false;

        //  填資料到相對應的位置
        if (!ladderInfo.Max)
        {
            LadderTxt.text = first.ExCombineString(second.ExCombineString(ladderInfo.Ladder.ExFormatChinese(0)));
            NextLadderTxt.text = Settings.PBSettingsV3.League.String[304].Msg.ExCombineString(ladderInfo.NeedDonate);
            LadderPercentTxt.text = Settings.PBSettingsV3.League.String[303].Msg.ExCombineString(ladderInfo.Donate, ladderInfo.NextDonate);
            // This is the fill fraction within the current level; in the LadderInfo example, 50 of
            // 200 gives 0.25.
            rate = (float)ladderInfo.Donate / (float)ladderInfo.NextDonate;

            //若目前捐獻總數扣掉每次降階數值小於0時，就是step down
            if (ladderInfo.Donate - UIData.Deduction < 0)
            {
                isLadderDown = true;
            }
        }
        else
        {
            LadderTxt.text = first.ExCombineString(second.ExCombineString(Settings.PBSettingsV3.League.String[310].Msg));
            NextLadderTxt.text = string.Empty;
            LadderPercentTxt.text = string.Empty;
            // At the top level the bar is shown full and both progress labels are left blank.
            rate = 1;
        }

        DowngradeTxt.SetActive(isLadderDown);
        UILadderBar.fillAmount = rate;
        // The info line combines League Fixed entry 102 with the shared Deduction value.
        InfoTxt.text = Settings.PBSettingsV3.League.String[305].Msg.ExCombineString(Settings.PBSettingsV3.League.Fixed[102].Value, UIData.Deduction);
    }

    /// <summary>
    /// Walks the levels from 1 and stops at the first one whose next threshold,
    /// Level[28].Value(level + 1), is still above TotalDonate. Donate and NextDonate are measured
    /// from that level's own threshold. Example: with thresholds 0, 100 and 300 for levels 1 to 3
    /// and a total of 150, level 1 is skipped and the walk stops at level 2 with Donate 50,
    /// NextDonate 200 and NeedDonate 150.
    /// </summary>
    private LadderStruct LadderInfo()
    {
        var result = new LadderStruct();

        int totalDonate = UIData.TotalDonate;
        var maxLadder = Settings.PBSettingsV3.League.Fixed[103].Value;
        // maxLadder is one more than Fixed entry 103, and reaching that level sets Max; because
        // this test comes before the threshold check, Max is set only after every lower threshold
        // has been met.
        maxLadder++;

        for (int i = 0; i < maxLadder; i++)
        {
            var level = i + 1;

            var next = Settings.PBSettingsV3.Level[28].Value(level + 1);
            var normal = Settings.PBSettingsV3.Level[28].Value(level);

            //  已達最高階
            if (level == maxLadder)
            {
                result.Max = true;
                break;
            }

            if (totalDonate >= next)
                continue;

            result.Ladder = level;

            result.Donate = totalDonate - normal;

            result.NextDonate = next - normal;

            // Equals the next threshold minus TotalDonate.
            result.NeedDonate = result.NextDonate - result.Donate;

            result.Max = false;

            break;
        }

        return result;
    }

    AllianceShrineData UIData { get { return Assets.Alliance.Scripts.AllianceConfig.ThisUIData.ShrineData; } }

    /// <summary>
    /// 捐獻按鈕，點了後換頁
    /// </summary>
    public void OnClickDonate()
    {
        AllianceShrineUI.GoToTarget(Enums.ShrineUIType.DONATE);
    }

    /// <summary>
    /// 兌換按鈕，點了後換頁
    /// </summary>
    public void OnClickExchange()
    {
        AllianceShrineUI.GoToTarget(Enums.ShrineUIType.EXCHANGE);
    }

    #region Server
    /// <summary>
    /// Alliance shrine info.
    /// </summary>
    private System.Collections.IEnumerator AllianceShrineInfo()
    {
        DebugEx.Log("SendRID 461 : 神殿資訊");
        var req = new RID461Request();
        yield return Engine.Net.NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                var data = req.Result;
                UIData.SetAllianceInfo(data);
                // Clearing UpdteFlag keeps later opens on cached data, and setting ExchangeFlag
                // makes the exchange page request its list the next time it opens.
                UIData.UpdteFlag = false;
                UIData.ExchangeFlag = true;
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
    #endregion
}
