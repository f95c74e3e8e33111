/*
 * A row of the daily-task list. DailyTaskPanel calls SetItem with a task and two callbacks: one to
 * refresh the list and one to close the panel. SetItem fills the title, condition text, the first
 * two rewards, the button states and the icon tint, then starts a countdown to the task's
 * TimeStamp. The receive button sends RID244 and, when Status is 0, marks the task clear and
 * grants the rewards. It then refreshes the list and raises Update_Flag; on other statuses it
 * shows a message and closes the panel. The countdown timer is removed again whenever a new one
 * starts and when the object is destroyed.
 */
using Common.GameDatas;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Engine.Net;
using System.Collections;
using System;
using Common.Data;
using Common.Audio;
using HeavyDutyInspector;

public class DailyTaskItem : MonoBehaviour
{
    [Comment("ICON", CommentType.Info)]
    public Image SignLogo;

    [Comment("標題", CommentType.Info)]
    public Text TitleTxt;

    [Comment("內容", CommentType.Info)]
    public Text ContentTxt;

    [Comment("前往按鈕", CommentType.Info)]
    public Button GoBtn;

    [Comment("領取按鈕", CommentType.Info)]
    public Button ReceiveBtn;

    [Comment("獎品的容器 共兩個", CommentType.Info)]
    public GameObject[] RewardContainers;

    [Comment("任務完成Icon", CommentType.Info)]
    public GameObject MissionClearIcon;

    [Comment("時間小於一天背景", CommentType.Info)]
    public GameObject RedBg;

    [Comment("任務時間", CommentType.Info)]
    public Text MissionTimeTxt;

    DailyStruct InfoStruct;
    Action CallBackUpdate;
    Action CallBackClose;
    ITimer _missionTimer;

    public void SetItem(DailyStruct infoStruct, Action callBackUpdate, Action callBackClose)
    {
        CallBackUpdate = callBackUpdate;
        CallBackClose = callBackClose;

        InfoStruct = infoStruct;
        // Activity tasks take their title from the ActTask table, other tasks from the main
        // DailyTask table, both keyed by ID.
        TitleTxt.text = infoStruct.IsActivity ? PBSettingsV3.DailyTask.ActTask[infoStruct.ID].Title : PBSettingsV3.DailyTask[infoStruct.ID].Title;
        ContentTxt.text = infoStruct.AchieveInfo.ConditionStr;

        ReceiveBtn.gameObject.SetActive(false);

        //初始化 Container
        RewardContainers.ForEach(c => c.ExRemoveAllChildren());

        RewardContainers.ForEach(c => c.ExRemoveAllChildren());

        // Only the first two rewards are shown, one per container; any further rewards in the list
        // are not shown.
        if (infoStruct.AllRewardList.Count > 0)
        {
            infoStruct.AllRewardList[0].AddIconObj(RewardContainers[0]);
        }
        if (infoStruct.AllRewardList.Count > 1)
        {
            infoStruct.AllRewardList[1].AddIconObj(RewardContainers[1]);
        }

        //已解謎 && 需求Type為拼圖解謎任務會有開啟的可能性
        if (infoStruct.GetUnlockType == AchieveUnlockType.MultiplePassJigsaw && infoStruct.GetUnlockParams == 1)
        {
            GoBtn.gameObject.SetActive(!infoStruct.Solve);
        }
        else
        {
            GoBtn.gameObject.SetActive(infoStruct.AchieveInfo.Hyperlink && !infoStruct.Solve);
        }

        // The Go button ends up visible only for unsolved tasks that have a hyperlink.
        GoBtn.gameObject.SetActive(!infoStruct.Solve && infoStruct.AchieveInfo.Hyperlink);

        ReceiveBtn.interactable = infoStruct.TaskStatus == DailyTaskStatus.Receive;
        // The receive button is shown and clickable only while the status is Receive.
        ReceiveBtn.gameObject.SetActive(infoStruct.TaskStatus == DailyTaskStatus.Receive);

        MissionClearIcon.SetActive(infoStruct.TaskStatus == DailyTaskStatus.Clear);

        //進行中變灰色
        if (InfoStruct.TaskStatus == DailyTaskStatus.Ing)
        {
            // The icon is tinted grey while the task is in progress (Ing) and is white in every
            // other status.
            SignLogo.color = new Color32(125, 125, 125, 255);
        }
        else
        {
            SignLogo.color = new Color32(255, 255, 255, 255);
        }

        setMissionTime();
    }

    void setMissionTime()
    {
        // Any running countdown is removed first, so calling SetItem again on the same row does
        // not leave two timers writing the time text.
        clearMissionTimer();
        if (MissionTime > 0)
        {
            // The timer calls updateMissionCount every second and finishMissionCount when it
            // completes.
            _missionTimer = TimerEx.Countdown(MissionTime)
                .On1Second(updateMissionCount)
                .OnCompleted(finishMissionCount)
                .Start();
        }
        else
        {
            MissionTimeTxt.text = string.Empty;
            clearMissionTimer();
        }
    }

    void clearMissionTimer()
    {
        if (_missionTimer != null)
        {
            _missionTimer.RemoveEvent(updateMissionCount);
            _missionTimer.RemoveEvent(finishMissionCount);
            _missionTimer.Remove();
        }
    }

    void finishMissionCount(float obj = 0)
    {
        clearMissionTimer();
    }

    void updateMissionCount(float obj)
    {
        // Convert.ToInt32 rounds the float to the nearest whole number of seconds.
        int timer = Convert.ToInt32(obj);

        // A value of 0 leaves the text as it was.
        if (timer != 0)
        {
            // 86400 seconds is one day; e.g. 90000 shows days/hours/minutes with no red
            // background, while 3600 shows the red background and the ExFormatTime format.
            bool TimerBig = timer >= (3600 * 24);

            RedBg.SetActive(!TimerBig);

            string timeMsg = !TimerBig ? timer.ExFormatTime() : timer.ExFormatTimeDDHHMM();

            // String 2004 is the prefix for the time text.
            MissionTimeTxt.text = PBSettingsV3.DailyTask.String[2004].Msg.ExCombineString(timeMsg);
        }

    }

    int MissionTime
    {
        get
        {
            // Seconds left until the task's TimeStamp, from TimerEx.CeilDiff; values of zero or
            // less skip the countdown.
            return TimerEx.CeilDiff(InfoStruct.TimeStamp);
        }
    }

    void OnDestroy()
    {
        // Removing the timer here stops its per-second callback from writing to this row's texts
        // after the row is destroyed.
        clearMissionTimer();
    }

    public void OnGoBtn()
    {
        if (InfoStruct == null)
        {
            return;
        }
        InfoStruct.AchieveInfo.ClickGo();
        // After the task's own Go action, the panel is closed through the callback given by
        // DailyTaskPanel.
        CallBackClose?.Invoke();
    }

    public void OnReceiveBtn()
    {
        // Only solved tasks with a refresh callback send the request; the button is disabled first
        // so repeated clicks cannot send it again while it is pending.
        if (InfoStruct.Solve && CallBackUpdate != null)
        {
            ReceiveBtn.interactable = false;
            // Runs through CoroutineV2 rather than this MonoBehaviour's StartCoroutine.
            CoroutineV2.StartCoroutine(ReceiveDailyTaskReward());
        }
    }

    /// <summary>
    /// 領取DailyTask獎勵
    /// </summary>
    /// <returns></returns>
    IEnumerator ReceiveDailyTaskReward()
    {
        if (InfoStruct == null)
        {
            yield break;
        }

        DebugEx.Log("SendRID244 : 領取每日任務獎勵");

        var req = new RID244Request(InfoStruct.IsActivity, InfoStruct.ID);

        yield return NetManager.Send(req);

        // When the result check fails, nothing below runs and the button stays disabled until
        // SetItem runs again.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // The task is marked clear by AchieveID before the list is re-sorted through
                // CallBackUpdate, so the re-sort sees the new state.
                PBDatas.DailyTaskData.SetClear(InfoStruct.AchieveID);
                
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);

                PBAudio.Play(AudioID.ReceiveReward);

                TipManager.ShowComplexItemTip(req.Result);
                CallBackUpdate();
                // Update_Flag reaches DailyTaskIcon and DailyTaskPanel, which refresh their counts
                // and the list.
                PBDatas.DailyTaskData.DailyInfoEvent.DispatchCallback(DailyTaskEvenType.Update_Flag);
            }
            else
            {
                // Statuses 11, 12 and 13 each show their own message (strings 2001 to 2003); every
                // non-zero status then closes the panel.
                if (req.Status == 11)
                {
                    CommonMessage.createOkUI(PBSettingsV3.DailyTask.String[2001].Msg);
                }
                if (req.Status == 12)
                {
                    CommonMessage.createOkUI(PBSettingsV3.DailyTask.String[2002].Msg);
                }
                if (req.Status == 13)
                {
                    CommonMessage.createOkUI(PBSettingsV3.DailyTask.String[2003].Msg);
                }
                CallBackClose();
            }
        }
    }
}
