/*
 * One entry of the daily-task filter menu. DailyFilterPanel creates it through addObject with its
 * index. init builds its label from the task string table, with a different prefix when the index
 * matches the current filter, and hides the divider on the last entry. A click hands the index
 * back through the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Data;
using System;
using HeavyDutyInspector;


public class DailyFilterButton : MonoBehaviour
{
    [Comment("標題", CommentType.Info)]
    public Text TitleTxt;

    [Comment("線", CommentType.Info)]
    public GameObject LineObj;

    /// <summary>
    /// The click handler passed in as closeCallback; DailyFilterPanel passes
    /// DailyTaskPanel.OnClickFilter.
    /// </summary>
    Action<int> _clickCallBack;

    int _index;

    public static GameObject addObject(GameObject parent, int index, Action<int> closeCallback, bool last=false)
    {
        GameObject tPrefab = Resources.Load("DailyTask/Prefab/DailyFilterButton", typeof(GameObject)) as GameObject;

        GameObject tGameObjs = parent.ExAddChild(tPrefab);

        tGameObjs.transform.GetComponent<DailyFilterButton>().init(index, closeCallback, last);

        return tGameObjs;
    }

    void init(int index, Action<int> closeCallback, bool last = false)
    {
        _index = index;
        _clickCallBack = closeCallback;

        // The entry matching the current FilterType gets prefix string 2006; every other entry
        // gets 2005.
        int msgIndex = index == (int)PBDatas.DailyTaskData.FilterType ? 2006 : 2005;

        string strMsg = PBSettingsV3.DailyTask.String[msgIndex].Msg;

        TitleTxt.text = strMsg.ExCombineString(PBSettingsV3.DailyTask.String[_index].Msg);

        // The divider line is hidden on the last entry only.
        LineObj.SetActive(!last);
    }

    public void OnClick()
    {
        _clickCallBack(_index);
    }
}
