/*
 * Shows RobUIData.RobLockTimer as MM:SS while enabled. On enable and on each LOCK_TIME_UPDATE it
 * detaches from the previous timer and hooks the current one. It only removes its own handlers and
 * never the timer, which stays on RobUIData.
 */
using HeavyDutyInspector;
using Common.Data;
using UnityEngine.UI;
using UnityEngine;
using System;
using Common;

using Assets.Common.Scripts.Datas.UIData;

public class RobLockBtn : MonoBehaviour {

    [Comment("保護倒數時間文字", CommentType.Info)]
    public Text TimeTxt;
    private ITimer _timer;

    private void OnEnable()
    {
        RobController.ThisUIData.RobEvent.AddCallback(RobDataType.LOCK_TIME_UPDATE, updateRobLockTimer);
        // A timer already running when the button appears is shown without waiting for a dispatch.
        updateRobLockTimer();
    }

    private void updateRobLockTimer(params object[] obj)
    {
        clearTimerEvent();
        // With no timer the text keeps its last value.
        if (RobController.ThisUIData.RobLockTimer != null)
        {
            _timer = RobController.ThisUIData.RobLockTimer.On1Second(updateTime).OnCompleted(clearTimerEvent);
        }
    }

    private void updateTime(float obj)
    {
        int time = Convert.ToInt32(obj);
        TimeTxt.text = time.ExFormatTimeMMSS();
    }

    /// <summary>
    /// Also the OnCompleted handler; _timer is kept, so a repeat call just removes the handlers
    /// again.
    /// </summary>
    private void clearTimerEvent(float time = 0)
    {
        if(_timer != null)
        {
            _timer.RemoveEvent(updateTime);
            _timer.RemoveEvent(clearTimerEvent);
        }
    }
    
    private void OnDisable()
    {
        clearTimerEvent();
        RobController.ThisUIData.RobEvent.RemoveCallback(RobDataType.LOCK_TIME_UPDATE, updateRobLockTimer);
    }
}
