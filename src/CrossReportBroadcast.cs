/*
 * Rotates through the cross battle reports in a small panel, showing the opponent name, how long
 * ago the fight was and its result. Each enable resets the texts and redraws from the shared UI
 * data. When more than one report exists, a repeating timer steps an index through the first
 * _maxLen reports. With no reports the timer is removed and a placeholder object shows instead.
 * Clicking opens the full report list using TopObj and ParentObj.
 */
using System;
using Cyrevio.Common.Settings;
using Common.Settings;
using Engine;
using Engine.Net;
using UnityEngine;
using UnityEngine.UI;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;

public class CrossReportBroadcast : MonoBehaviour
{
    [HeavyDutyInspector.Comment("無戰報Obj", HeavyDutyInspector.CommentType.Info)]
    public GameObject NoReportObj;
    [HeavyDutyInspector.Comment("無戰報", HeavyDutyInspector.CommentType.Info)]
    public Text NoReportTxt;
    [HeavyDutyInspector.Comment("對手名字", HeavyDutyInspector.CommentType.Info)]
    public Text NameTxt;
    [HeavyDutyInspector.Comment("對戰時間", HeavyDutyInspector.CommentType.Info)]
    public Text TimeTxt;
    [HeavyDutyInspector.Comment("對戰勝負", HeavyDutyInspector.CommentType.Info)]
    public Text ResultTxt;
    [HeavyDutyInspector.Comment("新戰報Icon", HeavyDutyInspector.CommentType.Info)]
    public GameObject NewIcon;


    [HeavyDutyInspector.Comment("戰報按鈕", HeavyDutyInspector.CommentType.Info)]
    public ButtonEx2 ReportBtn;

    [HeavyDutyInspector.Comment("父物件", HeavyDutyInspector.CommentType.Info)]
    public GameObject ParentObj;

    /// <summary>
    /// _order is the index of the report on show, and _maxLen caps how many of the list's first
    /// reports the rotation cycles through.
    /// </summary>
    int _order;
    int _maxLen;
    /// <summary>
    /// TabPage的物件參考
    /// </summary>
    public GameObject TopObj { set; get; }

    void OnEnable()
    {
        UpdateThisUI();
    }

    public void UpdateThisUI(object[] obj = null)
    {
        if (!NetManager.IsConnectToServer())
        {
            return;
        }
        ResetInit();
        ShowInfo();
    }

    void OnDisable()
    {
        TimerEx.RemoveTimer(this);
        // The timer is removed even when offline; only stopping the coroutines waits for a
        // connection.
        if (!NetManager.IsConnectToServer())
        {
            return;
        }
        this.StopCoroutinesBy(true);
    }

    public void ShowInfo()
    {
        if(ReportLen > 0)
        {
            NoReportObj.SetActive(false);
            // _maxLen starts from the MaxBRLenNew setting and is lowered to the list length. For
            // example, a setting of 5 with 3 reports cycles through indexes 0, 1 and 2.
            if (ReportLen < _maxLen)
            {
                _maxLen = ReportLen;
            }
            showReport();
            // A single report needs no rotation, so the timer starts only for two or more.
            if(ReportLen > 1)
            {
                SetReportTimer();
            }
            NewIcon.SetActive(ThisUIData.ReportInfo.NewReport);
            ReportBtn.interactable = true;
        }
        else
        {
            TimerEx.RemoveTimer(this);
            ResetInit();
            NoReportObj.SetActive(true);
        }
    }

    int ReportLen { get { return ThisUIData.ReportInfo.ReportLists.Count; } }

    /// <summary>
    /// Any earlier timer on this object is removed before a new one is registered.
    /// </summary>
    void SetReportTimer()
    {
        TimerEx.RemoveTimer(this);
        TimerEx.OnTimer(this, IntervalTime, (delaytime) =>
        {
            // The index wraps to 0 on reaching _maxLen, so with _maxLen 3 it goes 0, 1, 2, 0.
            _order++;

            if(_order >= _maxLen)
            {
                _order = 0;
            }
            showReport();
        });
    }

    void showReport()
    {
        // Relies on _order being below the list count. ResetInit sets it to 0 and the wrap keeps
        // it under _maxLen.
        var data = ThisUIData.ReportInfo.ReportLists[_order];

        NameTxt.text = data.UserName;
        TimeTxt.text = TimeUnitStr(data.TimeStamp);

        // The result string index is RpStatusWin plus the result's enum value, so the result
        // strings follow the order of CrossRpStatus.
        int index = (int)data.BattleResult + (int)CrossStringIndex.RpStatusWin;
        ResultTxt.text = PBSettingsV3.Cross.String[index].Msg;
    }

    /// <summary>
    /// Turns a timestamp in seconds into elapsed-time text that uses only the largest whole unit.
    /// </summary>
    string TimeUnitStr(double time)
    {
        var d = time;

        var unixTime = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;

        var startTime = new DateTime(1970, 1, 1, 0, 0, 0);

        // The timestamp is read as seconds since 1970, shifted by the local UTC offset to give
        // local wall time for comparing with DateTime.Now.
        DateTime sourceTime = startTime.AddHours(unixTime).AddSeconds(d);

        DateTime ChinaNow = System.DateTime.UtcNow.AddHours(8);
        TimeSpan diff = ChinaNow.Subtract(new DateTime(1970, 1, 1));

        double unixNow = diff.TotalSeconds;


        DateTime time2 = DateTime.Now;
        string value = string.Empty;
        TimeSpan ts1 = new TimeSpan(sourceTime.Ticks);
        TimeSpan ts2 = new TimeSpan(time2.Ticks);
        // Duration makes the gap positive, so future and past timestamps give the same text. For
        // example, 1 day 5 hours gives 1 with the day suffix, and 2 hours 30 minutes gives 2 with
        // the hour suffix.
        TimeSpan ts = ts1.Subtract(ts2).Duration();
        if (ts.Days > 0)
        {
            var timeStr = ts.Days;
            value = timeStr.ToString()+"天";
        }
        else if (ts.Hours > 0)
        {
            var timeStr = ts.Hours;
            value = timeStr.ToString() + "小時";
        }
        else if (ts.Minutes > 0)
        {
            var timeStr = ts.Minutes;
            value = timeStr.ToString() + "分鐘";
        }
        else if(ts.Seconds > 0)
        {
            value = ts.Seconds.ToString()+ "秒";
        }

        // A gap under one second leaves the value empty, and it is returned without the Past
        // wording.
        if(value != string.Empty)
        {
            value = PBSettingsV3.Cross.String[(int)CrossStringIndex.Past].Msg.ExCombineString(value);
        }

        return value;
    }

    /// <summary>
    /// Rotation interval, read from the BReportTimer fixed setting on every access.
    /// </summary>
    float IntervalTime
    {
        get
        {
            return (float)PBSettingsV3.Fixed[FixedIndex.BReportTimer].Value;
        }
    }

    /// <summary>
    /// Resets the index and _maxLen and blanks every text. Nothing is shown again until ShowInfo
    /// runs.
    /// </summary>
    void ResetInit()
    {
        _order = 0;
        NoReportTxt.text = PBSettingsV3.Cross.String[40].Msg;
        NameTxt.text = string.Empty;
        TimeTxt.text = string.Empty;
        ResultTxt.text = string.Empty;
        NewIcon.SetActive(false);
        ReportBtn.interactable = false;
        _maxLen = (int)PBSettingsV3.Fixed[FixedIndex.MaxBRLenNew].Value;
    }

    CrossUIData ThisUIData
    {
        get
        {
            return PBDatas.UIDatas.UI(SID.CrossController) as CrossUIData;
        }
    }

    public void OnClickReport()
    {
        CrossReportUI.addObject(TopObj, ParentObj);
    }
}
