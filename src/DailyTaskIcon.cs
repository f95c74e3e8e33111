/*
 * Daily-task badge on the menu. While enabled and connected to the server, it listens for the
 * Update_Flag event of the daily-task data and refreshes a count of tasks not finished and a light
 * shown when rewards can be received. When none are left to receive, it tells the main menu to
 * stop the shine on the daily-task button.
 */
using Common.Data;
using Common.GameDatas;
using Engine.Net;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class DailyTaskIcon : MonoBehaviour
{
    [Comment("更新提示 LIGHT Icon", CommentType.Info)]
    public GameObject LightIcon;

    [Comment("更新提示AMOUNT", CommentType.Info)]
    public Text TextAmount;

    [Comment("更新提示Icon", CommentType.Info)]
    public GameObject UpdateIcon;

    public void OnEnable()
    {
        // Both the subscribe here and the unsubscribe in OnDisable are skipped when there is no
        // server connection.
        if (!(NetManager.IsConnectToServer())) return;

        PBDatas.DailyTaskData.DailyInfoEvent.AddCallback(DailyTaskEvenType.Update_Flag, CallBack);

        UpdateStatus();
    }

    void CallBack(params object[] obj)
    {
        UpdateStatus();
        
        if (PBDatas.DailyTaskData.CavReceiveCount <= 0)
        {
            // The last argument is true unless the current sub-UI is the map.
            PBDatas.MainMenuData.Event.DispatchCallback(MainMenuEventType.STOP_SHINE, MainMenuBtnShineType.DAILY_TASK, PBStage.SubUISID != SID.MapController);
        }
    }

    public void UpdateStatus()
    {
        int count = PBDatas.DailyTaskData.NotFinishCount;

        UpdateIcon.SetActive(count > 0);
        TextAmount.text = count.ToString();

        // The light shows while CavReceiveCount is above zero.
        LightIcon.SetActive(PBDatas.DailyTaskData.CavReceiveCount > 0);
    }

    public void OnDisable()
    {
        if (!(NetManager.IsConnectToServer())) return;

        PBDatas.DailyTaskData.DailyInfoEvent.RemoveCallback(DailyTaskEvenType.Update_Flag, CallBack);
    }
}
