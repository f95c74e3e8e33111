/*
 * Shows the paged list of alliance invitations held in AllianceConfig.ThisUIData.InvitePageData,
 * which AllianceController.RefuseAlliance also updates. On open it fetches from the server when
 * PageData.GetDataFromServer is set, and otherwise draws the loaded rows. Pulling past the end of
 * the list loads more pages. Refuse-all sends every loaded invitation id in one request. The
 * static fetch appends one page of rows and clears EndFlag when the page comes back short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Engine;
using Engine.Net;
using Common;
using Common.Data;
using Common.Settings;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using HeavyDutyInspector;
using DG.Tweening;

public class AllianceInvitUI : MonoBehaviour {
    [Comment("選單物件",CommentType.Info)]
    public ScrollRectV2_Resource LayoutGroup;
    [Comment("邀請清單結果",CommentType.Info)]
    public Text HintTxt;
    [Comment("全部拒絕按鈕",CommentType.Info)]
    public ButtonEx2 RefuseAllBtn;

    public static GameObject addObject(GameObject parent )
    {
        GameObject obj = Resources.Load("Alliance/Prefab/AllianceInvitUI", typeof(GameObject)) as GameObject;
        if (obj == null) return null;
        GameObject go = parent.ExAddChild(obj);
        go.transform.GetComponent<AllianceInvitUI>().init();
        return go;
    }

    void init()
    {
        GetAllianceInviteLists();

        PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.Alliance, false);
    }

    /// <summary>
    /// Resetting the page is skipped while disconnected.
    /// </summary>
    void OnDisable()
    {
        if (!NetManager.IsConnectToServer()) return;
        PageData.ResetPage();
    }

    void SetListeInfo()
    {
        HintTxt.gameObject.SetActive(false);
        // RefuseAll is enabled only when rows exist. With rows, the list scrolls to GotoItemIndex;
        // with none, it shows entry 271.
        int num = PageData.ListLength;
        LayoutGroup.itemCount = num ;
        bool noneItem = num > 0;
        RefuseAllBtn.interactable = noneItem ;
        if (num > 0)
        {
            LayoutGroup.ScrollToItem(PageData.GotoItemIndex, true);
        }else{
            HintTxt.gameObject.SetActive(true);
            HintTxt.text = PBSettingsV3.League.String[271].Msg;
        }
    }

    AlliancePageData PageData
    {
        get{
            return AllianceConfig.ThisUIData.InvitePageData;
        }
    }

    void GetAllianceInviteLists()
    {
        if (PageData.GetDataFromServer)
        {
            CoroutineV2.Single(GetAllianceInviteListByServer(SetListeInfo)).Start(this);
        }else{
            SetListeInfo();
        }
    }

	public void SetItemBox(int index, GameObject go)
    {
        if (PageData.ListLength > 0)
        {
            AllianceRowInfoData allianceData = PageData.ListDatas[index];
            go.GetComponent<AllianceListRow>().SetInfo(allianceData, AllianceRowInfoUIType.INVITE);
        }
    }

    public void SetOnExceedBoundsAndRebound(Vector2 pos)
    {
        // Paging continues only while EndFlag is true and the pull is upward (pos.y greater than
        // 0), so once a short page has cleared EndFlag, further pulls do nothing.
        if (!PageData.EndFlag)return;
        if (pos.y <= 0)return;
        // A page that is still unfetched is asked for again instead of moving on.
        if (!PageData.GetDataFromServer) PageData.AddPage();
        GetAllianceInviteLists();
    }

    public void OnRefuseAll()
    {
        CommonMessage.createYesNoUI(PBSettingsV3.League.String[278].Msg, refuseAllInvite ,null, PBSettingsV3.League.String[281].Msg);
    }

    /// <summary>
    /// Only the ids of rows already loaded are sent; pages not yet fetched are not included.
    /// </summary>
    void refuseAllInvite(object[] param)
    {
        List<int> refuseLists = new List<int>();
        PageData.ListDatas.ForEach(x=>refuseLists.Add(x.Id));
        CoroutineV2.StartCoroutine(AllianceController.RefuseAlliance(refuseLists, afterRefuseAll));
    }

    /// <summary>
    /// Runs as the RefuseAlliance callback, before that method removes the ids and redraws.
    /// Clearing EndFlag stops paging on the emptied list.
    /// </summary>
    public void afterRefuseAll()
    {
        PageData.ResetData();
        PageData.EndFlag = false;
    }

    /// <summary>
    /// Fetches invitations only when the user's AllianceId is 0.
    /// </summary>
    public static IEnumerator CheckAllianceInviteListByServer()
    {
        if (PBDatas.UserData.AllianceId == 0)
        {
            yield return CoroutineV2.Single(GetAllianceInviteListByServer()).Start();
        }
    }

    /// <summary>
    /// 取得聯盟邀請列表
    /// </summary>
    /// <returns></returns>
    public static IEnumerator GetAllianceInviteListByServer(System.Action callBack = null)
    {
        DebugEx.Log("SendRID 455 : 取得邀請列表");
        var pageData = AllianceConfig.ThisUIData.InvitePageData;
        // The request asks for the current PageIndex, and the returned rows are appended to the
        // list.
        RID455Request req = new RID455Request(pageData.PageIndex);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                Json lists = new Json() { IsArray = true };
                lists = req.Result;
                if (lists.Count > 0)
                {
                    foreach (KeyValuePair<string, Json> item in lists)
                    {
                        Json data = item.Value;
                        pageData.AddItem(new AllianceRowInfoData(data));
                    }
                    // The fetched flag is set only when the page had rows.
                    pageData.SetFlagGet();
                }
                // If SINGLE_LIST_NUMS were 20, a reply of 7 rows would clear EndFlag and end
                // paging. An empty reply ends paging in every case.
                if (lists.Count < AllianceConfig.SINGLE_LIST_NUMS ||
                    lists.Count == 0)
                {
                    pageData.EndFlag = false;
                }
                // callBack runs only on status 0, so a failed fetch leaves the list as it was.
                if (callBack != null) callBack();
            }else{
                int error = 152;
                CommonMessage.createOkUI(PBSettingsV3.League.String[error].Msg);
            }
        }
    }
}
