/*
 * Builds the per-member action menu for the alliance member list. Init takes the selected
 * AllianceMemberListRow, decides from the viewer's and the row's positions which actions are
 * allowed, and gives each button label a prefix string chosen by that permission. Each OnClick
 * handler rechecks permission through operationStatus, shows a yes/no dialog, and on confirmation
 * sends request 458 through OperationMemberRequest. Only when the server answers with status 0
 * does the matching After method edit the cached member data, refresh the list through the row and
 * close the popup by messaging its ancestors. The checks read AllianceConfig.ThisUIData through
 * UserData, so Init must run before any click handler.
 */
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using Common.Settings;
using Engine.Net;
using HeavyDutyInspector;
using System;
using System.Collections;
using UniLinq;
using UnityEngine;
using UnityEngine.UI;

public class AllianceMemberSettingMenu : MonoBehaviour
{

    [Comment("設定面版2", CommentType.Info)]
    public GameObject Menu2Obj;

    [Comment("任命箭頭", CommentType.Info)]
    public GameObject[] AppointArrow;

    [Comment("任命文字", CommentType.Info)]
    public Text AppointTxt;

    [Comment("逐出", CommentType.Info)]
    public Text LayOffTxt;

    [Comment("副團長", CommentType.Info)]
    public Text ViceTxt;

    [Comment("幹部", CommentType.Info)]
    public Text LeaderTxt;

    [Comment("解除職位", CommentType.Info)]
    public Text RemoveTxt;

    [Comment("接任團長", CommentType.Info)]
    public Text ChairmanTxt;

    /// <summary>
    /// Tracks whether the second panel is open; OnClickAppoint flips it and SetAppointBtn applies
    /// it.
    /// </summary>
    private bool _appoint = false;

    private AllianceMemberListRow _row;

    /// <summary>
    /// Cached from OperationAuth once in Init; it gates only the appoint toggle, while each action
    /// button rechecks permission live through operationStatus.
    /// </summary>
    private bool _operationAuth;

    /// <summary>
    /// True when the row's name differs from the viewer's nickname; it is passed as the self
    /// argument of operationStatus.
    /// </summary>
    private bool _self = false;

    public void Init(AllianceMemberListRow data)
    {
        _row = data;
        // The names are compared exactly, so when they are equal this is false and every check
        // that needs self to be true fails.
        _self = !(Common.Data.PBDatas.UserData.NickName == _row.MemberData.Name);
        _operationAuth = OperationAuth;
        // Index 291 is used when at least one appointment-type action is allowed and 292
        // otherwise, the same choice titleStr makes per action.
        int msgIdx = (_operationAuth) ? 291 : 292;
        AppointTxt.text = PBSettingsV3.League.String[msgIdx].Msg.ExCombineString(PBSettingsV3.League.String[298].Msg);
        // The menu starts with the second panel closed; without permission every arrow stays
        // hidden.
        SetAppointBtn(false);

        SetAuthority();
    }

    /// <summary>
    /// Each label is the prefix from titleStr for its action followed by that action's own string.
    /// The vice and leader labels also receive the current holder count and the League[2] or
    /// League[9] setting, e.g. 3 vice chairmen and a setting of 5 pass 3 and 5 to ExCombineString.
    /// </summary>
    private void SetAuthority()
    {
        LayOffTxt.text = titleStr(OperationType.LAYOFF, _self).ExCombineString(PBSettingsV3.League.String[293].Msg);

        ViceTxt.text = titleStr(OperationType.CHANGE_VICE_CHAIRMAN, _self).ExCombineString(PBSettingsV3.League.String[294].Msg.ExCombineString(GetPositionNum(PositionType.VICE_CHAIRMAN), PBSettingsV3.League[2].Num));

        LeaderTxt.text = titleStr(OperationType.CHANGE_LEADER, _self).ExCombineString(PBSettingsV3.League.String[295].Msg.ExCombineString(GetPositionNum(PositionType.LEADER), PBSettingsV3.League[9].Num));

        RemoveTxt.text = titleStr(OperationType.CHANGE_MEMBER, _self).ExCombineString(PBSettingsV3.League.String[296].Msg);

        // The chairman label checks with self fixed to true; the QUITE check ignores self anyway.
        ChairmanTxt.text = titleStr(OperationType.QUITE, true).ExCombineString(PBSettingsV3.League.String[297].Msg);
    }

    /// <summary>
    /// Layoff is left out, so this is true only when one of the appointment or handover actions is
    /// allowed.
    /// </summary>
    private bool OperationAuth { get { return operationStatus(OperationType.CHANGE_VICE_CHAIRMAN, _self) || operationStatus(OperationType.CHANGE_LEADER, _self) || operationStatus(OperationType.CHANGE_MEMBER, _self) || operationStatus(OperationType.QUITE, true); } }

    /// <summary>
    /// Counts cached alliance members whose PositionId equals the enum's integer value; an empty
    /// list gives 0.
    /// </summary>
    private int GetPositionNum(PositionType type)
    {
        int count = 0;
        var members = UserData.AllianceData.MemberData;
        foreach(var member in members)
        {
            if (member.PositionId == (int)type) count++;
        }
        return count;
    }

    private string titleStr(OperationType type, bool self = true)
    {
        int msgIdx = (operationStatus(type, self)) ? 291 : 292;
        return PBSettingsV3.League.String[msgIdx].Msg;
    }

    /// <summary>
    /// Permission rule for the viewer acting on _row. Positions are compared as numbers, and
    /// layoff, vice and leader changes all need the viewer's value to be lower than the row's.
    /// </summary>
    private bool operationStatus(OperationType type, bool self = true)
    {
        switch(type)
        {
            case OperationType.LAYOFF:
                {
                    // Returns self rather than true, so a lower position is not enough when self
                    // is false.
                    if (UserData.Position < (PositionType)_row.MemberData.PositionId) return self;
                    else return false;
                }
            case OperationType.CHANGE_VICE_CHAIRMAN:
                {
                    // Also needs the viewer to be numerically below VICE_CHAIRMAN and the row not
                    // already at id 2, the id AfterVice writes.
                    if (UserData.Position < (PositionType)_row.MemberData.PositionId && self &&
                        UserData.Position < PositionType.VICE_CHAIRMAN && _row.MemberData.PositionId != 2) return true;
                    else return false;
                }
            case OperationType.CHANGE_LEADER:
                {
                    // Also needs the viewer to be numerically below LEADER and the row not already
                    // at id 9, the id AfterLeader writes.
                    if (UserData.Position < (PositionType)_row.MemberData.PositionId && self &&
                        UserData.Position < PositionType.LEADER && _row.MemberData.PositionId != 9) return true;
                    else return false;
                }
            case OperationType.QUITE:
                {
                    // Only the chairman may hand over, and not to a row at id 1, the id AfterQuite
                    // gives the new holder.
                    if (UserData.Position == PositionType.CHAIRMAN && _row.MemberData.PositionId != 1) return true;
                    else return false;
                }
            case OperationType.CHANGE_MEMBER:
                {
                    // Demotion is refused for the chairman and for rows already at id 10, the id
                    // AfterMember writes. Otherwise it is refused only when the viewer is not
                    // numerically below the row and self is true.
                    if (_row.MemberData.PositionId == (int)PositionType.CHAIRMAN) return false;
                    if (_row.MemberData.PositionId == 10) return false;
                    if (UserData.Position >= (PositionType)_row.MemberData.PositionId && self) return false;
                    else return true;
                }
            default: return false;
        }
    }

    /// <summary>
    /// Read on every call, so permission checks follow later changes to AllianceConfig.ThisUIData.
    /// </summary>
    private AllianceUserData UserData { get { return AllianceConfig.ThisUIData.UserDta; } }

    private void SetAppointBtn(bool status)
    {
        //箭頭轉向
        _appoint = status;
        // All arrows are hidden first so at most one shows; without permission the method stops
        // here and Menu2Obj is left as it was.
        AppointArrow.ForEach(x => { x.SetActive(false); });
        if (!_operationAuth) return;
        // False maps to AppointArrow[0] and true to AppointArrow[1], so the array needs at least
        // two entries.
        AppointArrow[Convert.ToInt16(status)].SetActive(true);
        Menu2Obj.SetActive(status);
    }

    public void OnClickAppoint()
    {
        if (!_operationAuth) return;
        SetAppointBtn(!_appoint);
    }

    public void OnClickLayOff()
    {
        if(operationStatus(OperationType.LAYOFF, _self))
        {
            // The dialog text comes from GetOperationStr and its title from messageTitle; layOff
            // is the callback handed to the dialog.
            CommonMessage.createYesNoUI(GetOperationStr(OperationType.LAYOFF), layOff, null, messageTitle);
        }
    }

    private void layOff(params object[] param)
    {
        operationMember(OperationType.LAYOFF, AfterLayoff);
    }

    /// <summary>
    /// Removes the row's data from the cached list by reference; if it is already gone, nothing is
    /// refreshed and the popup stays open.
    /// </summary>
    private void AfterLayoff()
    {
        var members = AllianceConfig.ThisUIData.UserDta.AllianceData.MemberData;
        if (members.Contains(_row.MemberData))
        {
            members.Remove(_row.MemberData);
            AfterOperation();
        }
    }

    public void OnClickQuite()
    {
        if(operationStatus(OperationType.QUITE))
        {
            CommonMessage.createYesNoUI(GetOperationStr(OperationType.QUITE), quite, null, messageTitle);
        }
    }

    private void quite(params object[] param)
    {
        operationMember(OperationType.QUITE, AfterQuite);
    }


    private void AfterQuite()
    {
        // For a handover, the viewer's own Position drops to MEMBER, the viewer's list entry gets
        // id 10 and the target row gets id 1.
        UserData.Position = PositionType.MEMBER;
        var members = AllianceConfig.ThisUIData.UserDta.AllianceData.MemberData;
        // The viewer's nickname must be in the list; with no match, indexing the empty list throws
        // ArgumentOutOfRangeException before any refresh.
        AllianceMemberData userData = members.Where(x => x.Name == Common.Data.PBDatas.UserData.NickName).ToList()[0];
        userData.PositionId = 10;
        _row.MemberData.PositionId = 1;
        AfterOperation();
    }

    public void OnClickVice()
    {
        if(operationStatus(OperationType.CHANGE_VICE_CHAIRMAN, _self))
        {
            CommonMessage.createYesNoUI(GetOperationStr(OperationType.CHANGE_VICE_CHAIRMAN), vice, null, messageTitle);
        }
    }

    private void vice(params object[] param)
    {
        operationMember(OperationType.CHANGE_VICE_CHAIRMAN, AfterVice);
    }
    /// <summary>
    /// Only the row's cached PositionId changes; the holder counts in the labels are recomputed the
    /// next time Init runs.
    /// </summary>
    private void AfterVice()
    {
        _row.MemberData.PositionId = 2;
        AfterOperation();
    }

    public void OnClickLeader()
    {
        if (operationStatus(OperationType.CHANGE_LEADER, _self))
        {
            CommonMessage.createYesNoUI(GetOperationStr(OperationType.CHANGE_LEADER), leader, null, messageTitle);
        }
    }

    private void leader(params object[] param)
    {
        operationMember(OperationType.CHANGE_LEADER, AfterLeader);
    }
    private void AfterLeader()
    {
        _row.MemberData.PositionId = 9;
        AfterOperation();
    }

    public void OnClickMember()
    {
        if(operationStatus(OperationType.CHANGE_MEMBER, _self))
        {
            CommonMessage.createYesNoUI(GetOperationStr(OperationType.CHANGE_MEMBER), member, null, messageTitle); 
        }
    }

    private void member(params object[] param)
    {
        operationMember(OperationType.CHANGE_MEMBER, AfterMember);
    }
    private void AfterMember()
    {
        _row.MemberData.PositionId = 10;
        AfterOperation();
    }

    /// <summary>
    /// 更新面板
    /// </summary>
    private void AfterOperation()
    {
        // Refreshes through the row first, then closes the popup.
        _row.UpdateList();
        CloseParent();
    }

    private string messageTitle
    {
        get
        {
            return PBSettingsV3.League.String[290].Msg;
        }
    }

    private string GetOperationStr(OperationType type)
    {
        // The header is string 284 combined with the member's name, and it is then combined into
        // the per-type string; e.g. CHANGE_LEADER yields string 288 combined with that header.
        string header = PBSettingsV3.League.String[284].Msg.ExCombineString(MemberData.Name);
        // A type outside the switch leaves this at 0, so String[0] is read.
        int utf = 0;
        switch (type)
        {
            case OperationType.LAYOFF: { utf = 285; } break;
            case OperationType.QUITE: { utf = 287; } break;
            case OperationType.CHANGE_VICE_CHAIRMAN: { utf = 286; } break;
            case OperationType.CHANGE_LEADER: { utf = 288; } break;
            case OperationType.CHANGE_MEMBER: { utf = 289; } break;
        }
        string callback = PBSettingsV3.League.String[utf].Msg.ExCombineString(header);
        return callback;
    }

    private AllianceMemberData MemberData { get { return _row.MemberData; } }

    #region RID

    /// <summary>
    /// RID 458
    /// </summary>
    private void operationMember(OperationType type, Action callback)
    {
        // Runs the request on this component through CoroutineV2; callback runs only after a
        // status-0 reply.
        CoroutineV2.Single(OperationMemberRequest(type, MemberData.AId, callback)).Start(this);
    }


    /// <summary>
    /// Static, so it can run without a menu instance; it does nothing when IsResultCorrect is
    /// false.
    /// </summary>
    static public IEnumerator OperationMemberRequest(OperationType type, string a_id, Action callback = null)
    {
        DebugEx.Log("SendRID 458 : 成員管理");
        RID458Request req = new RID458Request(type, a_id);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                if (callback != null) callback();
            }
            else
            {
                // Statuses 11 to 15 map to strings 180 to 184, e.g. status 13 shows string 182;
                // any other nonzero status shows string 152, with string 282 passed to createOkUI
                // as well.
                int error = 152;
                switch(req.Status)
                {
                    case 11: error = 180; break;
                    case 12: error = 181; break;
                    case 13: error = 182; break;
                    case 14: error = 183; break;
                    case 15: error = 184; break;
                }
                CommonMessage.createOkUI(PBSettingsV3.League.String[error].Msg, null, PBSettingsV3.League.String[282].Msg, "");
            }
        }
    }

    #endregion

    #region OHTER

    private void CloseParent()
    {
        // SendMessageUpwards calls OnClose on this object and its ancestors, such as
        // AllianceMemberSettingUI.OnClose; DontRequireReceiver keeps a missing handler from being
        // an error.
        SendMessageUpwards("OnClose", SendMessageOptions.DontRequireReceiver);
    }

    public void OnClickLookInfo()
    {
        // The popup is closed before the player info panel opens for the member's AId on the
        // current canvas.
        CloseParent();
        CoroutineV2.StartCoroutine(PreviewPlayerInfoPanel.GetThirdInfo(MainControl.NowCanvas, MemberData.AId, null));
    }
    #endregion
}
