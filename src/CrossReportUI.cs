/*
 * Full-screen list of cross battle reports placed under a parent while another object is hidden.
 * On init it passes the IDs of flagged reports to the report update request, builds the title and
 * sizes the scroll list from the shared report count. A long-polling callback for CROSS_REPORT
 * resizes the list again. The scroll list calls SetRewardBox to fill each row. Going back clears
 * the new flags in the shared data, shows the hidden object and destroys the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Common.Players;
using Common.Settings;
using Cyrevio.Common.Settings;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;

public class CrossReportUI : MonoBehaviour
{
    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
    public ScrollRectV2_Resource LayoutGroup;
    [HeavyDutyInspector.Comment("標題", HeavyDutyInspector.CommentType.Info)]
    public Text TitleTxt;
    private GameObject _parent;
    private GameObject _hideObj;
    private GameObject _titleObj;
    public static GameObject addObject(GameObject parent, GameObject hideObj)
    {
        GameObject prefab = Resources.Load("Cross/Prefab/CrossReportUI", typeof(GameObject)) as GameObject;
        var obj = parent.ExAddChild(prefab);
        var script = obj.transform.GetComponent<CrossReportUI>();
        script.init(parent, hideObj);

        return obj;
    }

    void init(GameObject parent, GameObject hideObj)
    {
        if (!Engine.Net.NetManager.IsConnectToServer())
        {
            return;
        }
        // GetNewReport is read when this line runs, so the ID list reflects the flags as they
        // stand before the request.
        CoroutineV2.Single(CrossController.UpdateCrossReportNew(GetNewReport)).Start(this);

        _parent = parent;
        _hideObj = hideObj;
        _hideObj.SetActive(false);
        _titleObj = UITitle.CreateTitle(this.gameObject, PBSettingsV3.Cross.String[22].Msg, OnReturn);

        TitleTxt.text = PBSettingsV3.Cross.String[(int)CrossStringIndex.TeamUiTitle].Msg;

        // The callback is added here and removed in OnDisable, so the two calls must stay paired.
        ThisUIData.CrossLPEvent.AddCallback(LongPollingType.CROSS_REPORT, updateReportUI);

        updateReportUI();
    }

    void updateReportUI(object[] obj = null)
    {
        // Only the row count is set here; row contents come through SetRewardBox.
        LayoutGroup.itemCount = ReportLen;
    }

    List<string> GetNewReport
    {
        get
        {
            List<string> IDs = new List<string>();

            foreach (var report in ThisUIData.ReportInfo.ReportLists)
            {
                if (report.ReportStatus)
                {
                    IDs.Add(report.ReportID);
                }
            }

            return IDs;
        }
    }

    public System.Action OnReturn { get { return () =>
        {
            // After this clear, GetNewReport finds no IDs unless reports are flagged again.
            ThisUIData.ReportInfo.NewReport = false;
            ThisUIData.ReportInfo.ReportLists.ForEach(x => x.ReportStatus = false);
            _hideObj.SetActive(true);
            Destroy(this.gameObject);
        }; } }

    void OnDisable()
    {
        // The title object is destroyed on disable even when offline, but the polling callback is
        // removed only while connected.
        Destroy(_titleObj);
        this.StopCoroutinesBy(true);
        if(!Engine.Net.NetManager.IsConnectToServer())
        {
            return;
        }
        ThisUIData.CrossLPEvent.RemoveCallback(LongPollingType.CROSS_REPORT, updateReportUI);
    }

    CrossUIData ThisUIData
    {
        get
        {
            return PBDatas.UIDatas.UI(SID.CrossController) as CrossUIData;
        }
    }

    int ReportLen {
        get { return ThisUIData.ReportInfo.ReportLists.Count; }
    }

    public void SetRewardBox(int index, GameObject go)
    {
        // With an empty list no row is filled; index is expected to be below the count.
        if(ReportLen > 0)
        {
            go.GetComponent<CrossReportInfoRow>().SetReward(ThisUIData.ReportInfo.ReportLists[index], _parent);
        }
    }
}
