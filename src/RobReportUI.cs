/*
 * Shows the rob report list in a scroll rect sized to the loaded report count. On open, it
 * refetches the reports when there is a new report or when it is opened for the first time, and
 * otherwise uses the cached list; a ROB_RP_STATUS_UPDATE event also refetches. Each row is filled
 * by SetReportBox and shares this view's return action, which marks all reports as read, destroys
 * this view and rebuilds RobMain under the same parent.
 */
using UnityEngine;
using System.Collections;
using Assets.Common.Scripts.Datas.UIData;
using Common.Settings;
using Common.Data;

public class RobReportUI : MonoBehaviour
{
    #region / inspector
    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.ScrollRectV2_Resource LayoutGroup;

    private GameObject _pos;
    private int _index;

    #endregion

    #region / init
    public static GameObject addObject(GameObject parent,int index = 0)
    {        
        GameObject go = Resources.Load("Rob/Prefab/RobReportUI", typeof(GameObject)) as GameObject;
        GameObject obj = parent.ExAddChild(go);
        // The index is the item to scroll to after layout; 0 leaves the scroll where it is.
        obj.transform.GetComponent<RobReportUI>().init(parent,index);
        return obj;
    }

    private void init(GameObject pos, int index = 0)
    {        
        _pos = pos;
        _index = index;        
        UITitle.CreateTitle(gameObject, PBSettingsV3.String[1752].Msg, OnReturn);
        ThisUIData.RobEvent.AddCallback(RobDataType.ROB_RP_STATUS_UPDATE, reGetData);
        if (ThisUIData.HasNewReport || ThisUIData.FirstRp)
        {
            // FirstRp is cleared here, so later opens refetch only when there is a new report.
            if (ThisUIData.FirstRp)
                ThisUIData.FirstRp = false;
            reGetData();
        }
        else
            updateUI();
    }

    void reGetData(params object[] obj)
    {
        CoroutineV2.Single(GetRpListRequest()).Start(this);
    }

    IEnumerator GetRpListRequest()
    {
        yield return CoroutineV2.Single(RobController.GetRobReportInfo(ThisUIData.ReportIdList)).Start(this);
        updateUI(); 
    }    

    void updateUI()
    {
        LayoutGroup.itemCount = ReportLen;        
        // The scroll happens only after itemCount is set, so the target row exists.
        if (_index!=0)
            LayoutGroup.ScrollToItem(_index, false);
    }

    #endregion

    private int ReportLen
    {
        get { return ThisUIData.ReportInfo.ReportLists.Count; }
    }

    #region / Properity
    private RobUIData ThisUIData { get { return (PBDatas.UIDatas.UI(SID.RobController) as RobUIData); } }

    public void SetReportBox(int index, GameObject go)
    {        
        // Rows receive this view's parent and OnReturn, so revenge or return from a row leads back
        // to a new RobMain.
        go.GetComponent<RobReportInfoRow>().SetReport(index, _pos,ThisUIData.ReportInfo.ReportLists[index], OnReturn);        
    }

    public System.Action OnReturn
    {
        get
        {
            return () => // When mouse click the "Return Button"
            {
                // The callback is removed here and not in OnDisable, so only this return path
                // unsubscribes it.
                ThisUIData.RobEvent.RemoveCallback(RobDataType.ROB_RP_STATUS_UPDATE, reGetData);
                // Every report is marked as read before the main page is rebuilt.
                ThisUIData.ReportInfo.ReportLists.ForEach(x => x.ReportStatus = false);                
                Destroy(this.gameObject);                                
                RobMain.addObject(_pos);
            };
        }
    }

    #endregion
}
