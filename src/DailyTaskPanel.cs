/*
 * Daily-task window. Show adds the prefab under the current canvas and runs init. init hides the
 * filter menu, sets the filter title, subscribes to Update_Flag and fills the infinite scroll.
 * Each refresh re-sorts the shared DailyTaskData and sets the item count to TempList.Count.
 * SetTaskInfo then binds row objects to TempList entries. Picking a filter updates FilterType on
 * the shared data and refreshes. Close unsubscribes before destroying. GetDailyTaskInfo is a
 * separate static coroutine that loads the task data from the server with RID243.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Net;
using System.Collections;
using Common.Settings;
using Common.GameDatas;
using Common.Data;
using HeavyDutyInspector;

public class DailyTaskPanel : MonoBehaviour
{
    [Comment("無限捲軸", CommentType.Info)]
    public ScrollRectV2 _ScrollRect;

    [Comment("標題", CommentType.Info)]
    public Text TitleTxt;

    [Comment("篩選標題", CommentType.Info)]
    public Text FilterTitleTxt;

    [Comment("篩選面版", CommentType.Info)]
    public DailyFilterPanel FilterPanel;

    public static GameObject Show()
    {
        GameObject prefab = Resources.Load("DailyTask/Prefab/DailyTaskPanel", typeof(GameObject)) as GameObject;

        GameObject go = MainControl.NowCanvas.ExAddChild(prefab);

        DailyTaskPanel ui = go.GetComponent<DailyTaskPanel>();

        ui.init();

        return go;

    }

    void CallBack(params object[] obj)
    {
        CallBackUpdate();
    }

    void CallBackUpdate()
    {
        // SortList rebuilds the sorted list before the count is read, and rows index TempList by
        // position.
        Data.SortList();
        _ScrollRect.itemCount = Data.TempList.Count;
    }

    void init()
    {
        CloseFilterObj();

        updateFilterTxt();

        PBDatas.DailyTaskData.DailyInfoEvent.AddCallback(DailyTaskEvenType.Update_Flag, CallBack);

        CallBackUpdate();

    }

    public void SetTaskInfo(int index, GameObject panel)
    {
        DailyTaskItem more = panel.GetComponent<DailyTaskItem>();
        // Each row gets CallBackUpdate to re-sort after a reward and Close to shut the window.
        more.SetItem(Data.TempList[index], CallBackUpdate, Close);
    }
    
    DailyTaskData Data
    {
        get
        {
            return PBDatas.DailyTaskData;
        }
    }

    public void Close()
    {
        // The handler is removed before the object is destroyed, so later Update_Flag events do
        // not reach this destroyed panel.
        PBDatas.DailyTaskData.DailyInfoEvent.RemoveCallback(DailyTaskEvenType.Update_Flag, CallBack);
        Destroy(gameObject);
    }

    /// <summary>
    /// 取得DailyTask資訊
    /// </summary>
    /// <returns></returns>
    public static IEnumerator GetDailyTaskInfo(bool updateShow = false)
    {
        DebugEx.Log("SendRID243 : 取得每日任務資料");

        RID243Request req = new RID243Request();

        yield return NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            // The data is only stored when Status is 0; any other result leaves DailyTaskData
            // unchanged.
            if (req.Status == 0)
            {
                PBDatas.DailyTaskData.SetData(req.Result);
            }
        }
    }

    void updateFilterTxt()
    {
        // The None filter shows string 0; every other filter shows the string at its enum value.
        FilterTitleTxt.text = Data.FilterType == DailyTaskType.None ? PBSettingsV3.DailyTask.String[0].Msg : PBSettingsV3.DailyTask.String[(int)Data.FilterType].Msg;
    }

    public void OnClickFilter(int index)
    {
        // Picking the filter already in use returns at once and leaves the menu open.
        if ((int)Data.FilterType == index) return;

        Data.FilterType = (DailyTaskType)index;
        updateFilterTxt();

        CallBackUpdate();

        CloseFilterObj();
    }


    public void OnOpenFilter()
    {
        // The filter buttons call OnClickFilter with their index.
        FilterPanel.OpenUI(OnClickFilter);
    }

    public void CloseFilterObj()
    {
        FilterPanel.CloseUI();
    }
}
