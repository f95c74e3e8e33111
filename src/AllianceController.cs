/*
 * Runs the alliance stage and its server requests. UpdateStage clears the stage container and
 * rebuilds it from the shared AllianceConfig.ThisUIData.MainType. Static coroutines send requests
 * 450, 453, 454, 456 and 460 and wait for each reply. MyAllianceInfo stores the player's data and,
 * when the player is in an alliance, chains into GetAllianceList with AfterGetAllianceInfo, which
 * stores the alliance info and dispatches MemberListUpdate. Join and refuse update the shared data
 * and then call UpdateStage to redraw. A non-zero status shows an OK dialog from the League string
 * table, with entry 152 as the fallback.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using DG.Tweening;
using Engine.Utility;
using Engine;
using Engine.Net;
using Common;
using Common.Data;
using Common.Settings;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using GuideBook;

public class AllianceController : Assets.Common.Scripts.Stage.BaseUIStage
{
    [Comment("UI容器",CommentType.Info)]
    public GameObject UIPos;

    public override SID NowSID{get{return SID.AllianceController ;}}

    public override void AwakeStage()
    {
        
    }

    /// <summary>
    /// Each read returns a new delegate that starts the main menu theme coroutine; the title bar
    /// uses it as its back action.
    /// </summary>
    public static Action OnReturn{
        get{
            return (()=>{
                        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController));
                    });
        }
    }

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        // The stage is built at once, so the coroutine ends without waiting for anything.
        UpdateStage();
        yield break;
    }

    public static void UpdateStage()
    {
        // The stage is found by object name, so this static method can be called from any panel
        // and does nothing when the stage is not loaded.
        GameObject obj = GameObject.Find("AllianceController");
        if(obj == null)return;
        GameObject pos = obj.GetComponent<AllianceController>().UIPos;
        // Old panels are removed first so that repeated calls replace the UI instead of stacking
        // it.
        pos.ExRemoveAllChildren();
        switch(AllianceConfig.ThisUIData.MainType)
        {
            case AllianceUIType.NONE:
                // Only the not-in-alliance page gets the guide pointer, the guide operate check
                // and the title bar; the IN case adds only its panel, and any other MainType
                // leaves the container empty.
                var pointerData = new GuideBookPointerData(MainPageType.ALLIANCE, SubPageType.Alliance, 1);
                GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, SubPageType.Alliance);
                UITitle.CreateTitle(obj, PBSettingsV3.League.String[101].Msg, OnReturn, pointerData);
                AllianceNoneUI.addObject(pos);
                break;
            case AllianceUIType.IN:
                AllianceInUI.addObject(pos);
                break;
        }
    }

    public override void EndStage()
    {
    }

    public static void CallMyAllianceInfo()
    {
        CoroutineV2.Single(MyAllianceInfo()).Start();
    }

    /// <summary>
    /// 自身聯盟資訊
    /// </summary>
    /// <returns></returns>
    public static IEnumerator MyAllianceInfo(System.Action callBack = null)
    {
        DebugEx.Log("SendRID 450 : 聯盟資料");
        RID450Request req = new RID450Request();
        // The coroutine waits here for the reply. If IsResultCorrect fails, nothing below runs and
        // callBack is never invoked.
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                Json data = req.Result;

                AllianceConfig.ThisUIData.UserDta.SetData(data);
                int allianceId = (int)data["id"];
                // An id of 0 skips request 453. Otherwise the 453 coroutine is awaited, so
                // callBack runs only after AfterGetAllianceInfo has stored the alliance info.
                if (allianceId != 0)
                {
                    yield return CoroutineV2.Single(GetAllianceList(allianceId, AfterGetAllianceInfo)).Start();
                }

                if (callBack != null)
                    callBack.Invoke();
            }else{
                // On a non-zero status callBack is not invoked and only the OK dialog appears.
                int error = 152;
                CommonMessage.createOkUI( PBSettingsV3.League.String[error].Msg);
            }
        }
    }

    /// <summary>
    /// The callback for GetAllianceList inside MyAllianceInfo: it stores the reply in the user data
    /// and then notifies listeners that the member list changed.
    /// </summary>
    private static void AfterGetAllianceInfo(Json data)
    {
        var info = new AllianceInfoData(data);
        AllianceConfig.ThisUIData.UserDta.SetAllianceInfo(data);
        AllianceConfig.ThisUIData.AllianceEvent.DispatchCallback(AllianceDataType.MemberListUpdate);
    }

    /// <summary>
    /// 聯盟資訊頁
    /// </summary>
    /// <returns></returns>
    public static IEnumerator GetAllianceList(int allianceId, Action<Json> dataCallback)
    {
        DebugEx.Log("SendRID 453 : 聯盟資訊頁");
        RID453Request req = new RID453Request(allianceId);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                Json data = new Json() { IsArray = true };
                data = req.Result;
                // The raw Result is handed on, and the caller decides where it is stored.
                dataCallback(data);
            }else{
                int error = 152;
                CommonMessage.createOkUI( PBSettingsV3.League.String[error].Msg);
            }
        }
    }

    /// <summary>
    /// 邀請加入聯盟
    /// </summary>
    /// <returns></returns>
    public static IEnumerator InviteToAlliance(string a_id, Action callBack = null)
    {
        DebugEx.Log("SendRID 454 : 邀請加入聯盟");
        RID454Request req = new RID454Request(a_id);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                if (callBack != null)
                    callBack.Invoke();
                // The success dialog is shown after callBack runs and uses entry 282 as its button
                // label.
                CommonMessage.createOkUI(PBSettingsV3.League.String[172].Msg, null, PBSettingsV3.League.String[282].Msg);
            }else{
                int error = 152;
                // Statuses 11 to 16 map to entries 166 to 171; for example, status 15 shows entry
                // 170. Any other status keeps 152.
                switch (req.Status)
                {
                    case 11:
                        error = 166;
                        break;
                    case 12:
                        error = 167;
                        break;
                    case 13:
                        error = 168;
                        break;
                    case 14:
                        error = 169;
                        break;
                    case 15:
                        error = 170;
                        break;
                    case 16:
                        error = 171;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.League.String[error].Msg, null, PBSettingsV3.League.String[282].Msg);
            }
        }
    }

    /// <summary>
    /// 加入聯盟
    /// </summary>
    /// <returns></returns>
    public static IEnumerator AddAlliance(int allianceId, Action callBack = null)
    {
        DebugEx.Log("SendRID 456 : 加入聯盟");
        RID456Request req = new RID456Request(allianceId);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // Own info is refreshed before UpdateStage, so the redraw reads the data returned
                // after joining. ClearTempData runs last, after callBack.
                yield return CoroutineV2.StartCoroutine(MyAllianceInfo());
                UpdateStage();

                if (callBack != null)
                    callBack.Invoke();
                AllianceConfig.ThisUIData.ClearTempData();
            }else{
                int error = 152;
                // Statuses 11 to 16 map to entries 153 to 158; for example, status 14 shows entry
                // 156. Any other status keeps 152.
                switch (req.Status)
                {
                    case 11:
                        error = 153;
                        break;
                    case 12:
                        error = 154;
                        break;
                    case 13:
                        error = 155;
                        break;
                    case 14:
                        error = 156;
                        break;
                    case 15:
                        error = 157;
                        break;
                    case 16:
                        error = 158;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.League.String[error].Msg);
            }
        }
    }

    /// <summary>
    /// 拒絕邀請
    /// </summary>
    /// <returns></returns>
    public static IEnumerator RefuseAlliance(List<int> idLists,Action callBack = null)
    {
        DebugEx.Log("SendRID 460 : 拒絕邀請");
        RID460Request req = new RID460Request(idLists);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // callBack runs before the refused ids are removed from InvitePageData and before
                // the redraw; AllianceInvitUI.afterRefuseAll relies on this order when it resets
                // the page data.
                if (callBack != null)
                    callBack.Invoke();
                AllianceConfig.ThisUIData.InvitePageData.RemoveIdInList(idLists);
                UpdateStage();
            }else{
                int error = 152;
                CommonMessage.createOkUI(PBSettingsV3.League.String[error].Msg);
            }
        }
    }
}
