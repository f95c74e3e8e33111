using System;

/// <summary>
/// 掠奪虛弱/保護狀態 (RID152 reply): "w" the end times of the weak periods (null when none),
/// "p" the end time of the protection (-1 when none). Each weak period lowers the status one
/// step from DOUBLE; when a countdown ends the state is asked for again (a time already reached
/// ends after a second: a countdown of 0 would never end).
/// </summary>
public class RobStatusData
{
    public RobStatusData()
    {
        WeakStatus = RobWeakStatus.DOUBLE;
        TotalTimeData = EmptyArray();
    }

    public RobWeakStatus WeakStatus { get; private set; }

    /// <summary>
    /// 虛弱結束時間 (server time of each weak period)
    /// </summary>
    public Json TotalTimeData { get; private set; }

    /// <summary>
    /// Counts down to the first weak period's end; null while DOUBLE.
    /// </summary>
    public ITimer WeakTimer { get; private set; }

    public bool ProtectStatus { get; private set; }

    /// <summary>
    /// Counts down to the protection's end; null while unprotected.
    /// </summary>
    public ITimer ProtectTimer { get; private set; }

    public void SetData(Json data)
    {
        resetWeak();
        ResetProtect();

        Json weak = data["w"];
        if (weak != null && weak.Count > 0)
        {
            TotalTimeData = weak;
            double first = double.MaxValue;
            foreach (var item in weak)
                first = Math.Min(first, (double)item.Value);

            WeakStatus = (RobWeakStatus)Math.Max((int)RobWeakStatus.DOUBLE - weak.Count, (int)RobWeakStatus.NONE);
            WeakTimer = TimerEx.Countdown(Math.Max(TimerEx.CeilDiff(first), 1)).OnCompleted(onCountComplete).Start();
        }

        if (data["p"] != null && (double)data["p"] != -1)
        {
            double protect = (double)data["p"];
            ProtectStatus = true;
            ProtectTimer = TimerEx.Countdown(Math.Max(TimerEx.CeilDiff(protect), 1)).OnCompleted(onCountComplete).Start();
        }

        RobController.ThisUIData.RobEvent.DispatchCallback(RobDataType.ROB_STATUS_UPDATE);
    }

    /// <summary>
    /// 攻擊他人後保護消失
    /// </summary>
    public void ResetProtect()
    {
        ProtectStatus = false;
        if (ProtectTimer != null)
        {
            ProtectTimer.RemoveEvent(onCountComplete);
            ProtectTimer.Remove();
            ProtectTimer = null;
        }
    }

    void resetWeak()
    {
        WeakStatus = RobWeakStatus.DOUBLE;
        TotalTimeData = EmptyArray();
        if (WeakTimer != null)
        {
            WeakTimer.RemoveEvent(onCountComplete);
            WeakTimer.Remove();
            WeakTimer = null;
        }
    }

    void onCountComplete(float time)
    {
        CoroutineV2.Single(RobController.GetRobWeakProtectInfo()).Start();
    }

    static Json EmptyArray()
    {
        Json json = new Json();
        json.IsArray = true;
        return json;
    }
}
