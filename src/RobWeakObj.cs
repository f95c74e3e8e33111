/*
 * Shows the rob weakness status: a production text, a status sprite and, for any status other than
 * DOUBLE, a countdown. init registers updateUI for rob status updates and draws the view once.
 * updateUI hooks the status timer's per-second and completion events. OnDisable removes both the
 * timer handlers and the status callback. ShowTip opens a tip with weakTipStr and refreshes it on
 * each timer tick until the tip system raises its update event. All data is read live through the
 * UIData and Datas properties rather than cached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using HeavyDutyInspector;
using Engine;
using Engine.Net;
using Common;
using Common.Data;
using Common.Settings;
using Settings = Common.Settings;
using Common.Settings.TablesV3;
using Assets.Common.Scripts.Datas.UIData;


/// <summary>
/// 切卡虛弱
/// </summary>
public class RobWeakObj : MonoBehaviour
{
    /// <summary>
    /// 狀態 (0產量200%,1產量100%,2.無產量0%)
    /// </summary>
    [Comment("狀態 (0產量200%,1產量100%,2.無產量0%)", CommentType.Info)]
    public Image UIStatus;

    /// <summary>
    /// status圖檔來源
    /// </summary>
    public Sprite[] StatusSource;

    /// <summary>
    /// 產量文字
    /// </summary>
    [Comment("產量文字", CommentType.Info)]
    public Text ProduceTxt;
    
    /// <summary>
    /// 虛弱倒數時間物件
    /// </summary>
    [Comment("虛弱倒數時間物件", CommentType.Info)]
    public GameObject WeakTimeObj;

    /// <summary>
    /// 虛弱倒數時間文字
    /// </summary>
    [Comment("虛弱倒數時間文字", CommentType.Info)]
    public Text WeakTimeTxt;

    /// <summary>
    /// 全部物件
    /// </summary>
    [Comment("全部物件", CommentType.Info)]
    public GameObject Group;

    /// <summary>
    /// Set by updateUI from the status data's timer. clearTimerEvent uses it to unhook updateTime
    /// and clearTimerEvent.
    /// </summary>
    private ITimer _timer;

    /// <summary>
    /// True while a tip opened by ShowTip should be refreshed on each timer tick. OnUpdateMode sets
    /// it back to false.
    /// </summary>
    private bool _updateTipMode = false;
    
    /// <summary>
    /// 產生物件
    /// </summary>
    /// <param name="parent">放置父物件</param>
    public static GameObject addObject(GameObject parent)
    {
        const string path = "Rob/Prefab/RobWeakObj";
        
        GameObject obj = Resources.Load(path, typeof(GameObject)) as GameObject;
        
        GameObject go = parent.ExAddChild(obj);
        
        go.transform.GetComponent<RobWeakObj>().init();
        
        return go;
    }
    
    /// <summary>
    /// 初始化
    /// </summary>
    private void init()
    {
        // With no connection, nothing is registered or shown; OnDisable unregisters whenever the
        // rob data is available.
        if ( !NetManager.IsConnectToServer() )
            return;
        RobUIData data = PBDatas.UIDatas.UI(SID.RobController) as RobUIData;
        UIData.RobEvent.AddCallback(RobDataType.ROB_STATUS_UPDATE, updateUI);
        updateUI();
    }

    private void updateUI(params object[] obj)
    {
        // When there is no rob status data, the whole group is hidden and nothing else is touched.
        var display = Datas != null;

        Group.SetActive(display);

        if (display)
        {
            bool timerDisplay = Datas.WeakStatus != RobWeakStatus.DOUBLE;

            WeakTimeObj.SetActive(timerDisplay);
            if (timerDisplay)
            {
                _timer = Datas.WeakTimer
                    .On1Second(updateTime)
                    .OnCompleted(clearTimerEvent);
            }

            // The number shown is the absolute integer value of WeakStatus times 100. For example,
            // a value of 2 or -2 gives 200. The same value indexes StatusSource below, so it must
            // be non-negative and within the array.
            string produceStr = Settings.PBSettingsV3.String[1753].Msg
                .ExCombineString(Math.Abs((int)Datas.WeakStatus) * 100);

            ProduceTxt.text = produceStr;

            UIStatus.ExSetSprite(StatusSource[(int)Datas.WeakStatus]);
        }
    }

    void updateTime(float obj)
    {
        // The timer passes seconds as a float. Convert.ToInt32 rounds to the nearest integer, with
        // halves going to the even number, before the value is formatted as HH:MM:SS.
        var time = Convert.ToInt32(obj);
        WeakTimeTxt.text = time.ExFormatTimeHHMMSS();

        if (_updateTipMode)
        {
            TipManager.updateTip(weakTipStr);
        }
    }

    void clearTimerEvent(float time = 0)
    {
        if (_timer != null)
        {
            // Both handlers are removed, so a completed countdown stops updating the text. When no
            // timer was ever set, nothing happens.
            _timer.RemoveEvent(updateTime);
            _timer.RemoveEvent(clearTimerEvent);
        }
    }

    private RobStatusData Datas
    {
        get
        {
            // Returns null when the rob controller's UI data is missing or is not a RobUIData,
            // which makes updateUI hide the group.
            if (UIData == null)
            {
                return null;
            }
            return UIData.RobStatus;
        }
    }

    private RobUIData UIData
    {
        get
        {
            return PBDatas.UIDatas.UI(SID.RobController) as RobUIData;
        }
    }

    public void ShowTip()
    {
        _updateTipMode = true;
        // The tip is placed 30 units above this object, with z left at 0.
        TipManager.ShowTip(Tip.TipID.ItemTip, weakTipStr, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 30), null);
        // OnUpdateMode removes itself on the first tip update event, so live refreshing lasts only
        // until then.
        TipManager.TipDataEvents.AddCallback(Assets.Tip.Scripts.Events.TipDataType.UDPATE, OnUpdateMode);
    }

    private void OnUpdateMode(params object[] obj)
    {
        _updateTipMode = false;
        TipManager.TipDataEvents.RemoveCallback(Assets.Tip.Scripts.Events.TipDataType.UDPATE, OnUpdateMode);
    }

    public string weakTipStr
    {
        get
        {
            int codeId = 0;
            // Requires Datas to be non-null. Any status other than the three listed leaves codeId
            // at 0.
            switch (Datas.WeakStatus)
            {
                case RobWeakStatus.DOUBLE:
                    codeId = 1760;
                    break;
                case RobWeakStatus.NORMAL:
                    codeId = 1761;
                    break;
                case RobWeakStatus.NONE:
                    codeId = 1762;
                    break;
            }
            var statusStr = Settings.PBSettingsV3.String[codeId].Msg;

            string tipStr;
            // Non-DOUBLE statuses combine the total weak time with the status text. DOUBLE shows
            // the status text alone.
            if (Datas.WeakStatus != RobWeakStatus.DOUBLE)
            {
                var totalTime = TotalWeakTime.ExFormatTimeHHMMSS();
                tipStr = Settings.PBSettingsV3.String[1773].Msg.ExCombineString(totalTime, statusStr);
            }
            else
            {
                tipStr = statusStr;
            }
            return tipStr;
        }
    }

    private int TotalWeakTime
    {
        get
        {
            Json time = Datas.TotalTimeData;
            int result = 0;
            foreach (var item in time)
            {
                // Each entry of TotalTimeData adds TimerEx.CeilDiff of its value to the sum. An
                // empty object gives 0.
                result += TimerEx.CeilDiff((double)item.Value);
            }
            return result;
        }
    }

    private void OnEnable()
    {
        
    }

    private void OnDisable()
    {
        clearTimerEvent();
        var uiData = UIData;
        if (uiData != null)
            uiData.RobEvent.RemoveCallback(RobDataType.ROB_STATUS_UPDATE, updateUI);
    }

}
