/*
 * Shows one candidate hero card in the citadel choice list, together with its status labels.
 * SetData resets the labels; stores the PID, the team list and a click callback; creates or
 * refreshes the small card and wires its click and long-press handlers; then sets the selection
 * and labels. A click clears the selection on every sibling card and reports this PID. A long
 * press opens the big card.
 */
using Common.Players;
using HeavyDutyInspector;
using Common.Audio;
using Common.Data;
using static Common.Data.PBDatas;
using Assets.Common.Scripts.Datas.UIData;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EditCitadelCard : MonoBehaviour
{
    public string _pid;
    /// <summary>
    /// Card OID of this hero. showLable sets it to find team members with the same OID.
    /// </summary>
    private int _oid;
    private PlayerSmallCardV2 _card;

    [Comment("使用中標籤", CommentType.Info)]
    public GameObject UsingLabel;

    [Comment("使用中標籤 - 當前", CommentType.Info)]
    public GameObject UsedLabel;

    [Comment("前往更換標籤 ", CommentType.Info)]
    public GameObject ReplaceLable;

    [Comment("同名武將壓黑", CommentType.Info)]
    public GameObject SameOIDLabel;

    [Comment("小卡位置", CommentType.Info)]
    public GameObject Position;

    [Comment("選取", CommentType.Info)]
    public GameObject SelectObj;

    private Json _list;
    /// <summary>
    /// Set when this PID already appears in the team list.
    /// </summary>
    private bool _usingflag;
    private Action<object[]> _cilckChange;

    public void SetData(string pid, Json list, Action<object[]> clickChange, bool selectMode = false)
    {
        reset();
        _pid = pid;
        _list = list;
        _cilckChange = clickChange;
        var _player = PlayerData.GetPlayerByPlayerId(_pid);
        // The small card object is created once and reused on later SetData calls.
        if (_card == null)
        {
            _card = _player.AddSmallCardObj(Position, null).GetComponent<PlayerSmallCardV2>();
        }
        else
        {
            _card.GetComponentInChildren<PlayerSmallCardV2>().ResetUI(_player, null);
        }
        _card.GetComponent<PlayerSmallCardV2>().ResetClickEvent(OnClick);
        _card.GetComponent<PlayerSmallCardV2>().ResetLongPressDownEvent(OnLongPress);

        Select = selectMode;
        showLable();
    }
    private void reset()
    {
        _usingflag = false;
        UsingLabel.SetActive(false);
        UsedLabel.SetActive(false);
        SelectObj.SetActive(false);
        SameOIDLabel.SetActive(false);
        ReplaceLable.SetActive(false);
    }

    public void UpdateLockLable()
    {
        // Returns for a null or empty PID. Otherwise it creates or refreshes the card and rebinds
        // both handlers, as SetData does.
        if (_pid == null || _pid == string.Empty) { return; }
        var _player = PlayerData.GetPlayerByPlayerId(_pid);
        if (_card == null)
        {
            _card = _player.AddSmallCardObj(Position, null).GetComponent<PlayerSmallCardV2>();
        }
        else
        {
            _card.ResetUI(_player);
        }
        _card.ResetClickEvent(OnClick);
        _card.ResetLongPressDownEvent(OnLongPress);
    }

    private void showLable()
    {
        _usingflag = false;
        CitadelUIData _data = (CitadelUIData)UIDatas.UI(SID.CitadelController);
        // Precedence: the BeforeUsedPID hero gets the used label. A hero already in the team gets
        // the using label and returns before the OID check. Example: with team A and B, card B
        // shows only the using label, while the card for BeforeUsedPID still goes on to the
        // same-OID check.
        if (_pid == _data.BeforeUsedPID)
        {
            UsedLabel.SetActive(true);
        }
        else
        {
            foreach (KeyValuePair<string, Json> iterator in _list)
            {
                string _tempPID = iterator.Value.StringValue;
                if (_tempPID == _pid)
                {
                    _usingflag = true;
                    UsingLabel.SetActive(_usingflag);
                    return;
                }
            }
        }

        _oid = PlayerData.GetPlayerByPlayerId(_pid).CardOId;
        // One team member whose hero has the same card OID is enough to darken this card.
        foreach (KeyValuePair<string, Json> iterator in _list)
        {
            int _tempOID;
            string _tempPID = (string)iterator.Value;
            _tempOID = PlayerData.GetPlayerByPlayerId(_tempPID).CardOId;
            if (_tempOID == _oid)
            {
                SameOIDLabel.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Write-only. The BeforeUsedPID card shows the selection mark, and any other card shows the
    /// replace label instead; false clears both.
    /// </summary>
    public bool Select
    {
        set
        {
            CitadelUIData _data = (CitadelUIData)UIDatas.UI(SID.CitadelController);
            if (_data.BeforeUsedPID != null && _pid == _data.BeforeUsedPID)
            {
                SelectObj.SetActive(value);
                ReplaceLable.SetActive(false);
            }
            else
            {
                ReplaceLable.SetActive(value);
                SelectObj.SetActive(false);
            }
        }
    }

    public void OnClick()
    {
        // Siblings are cleared first, so this card ends up as the only selected one.
        DisenableSelect();
        Select = true;
        PBAudio.Play(AudioID.Click2);
        _cilckChange(new object[] { _pid });
    }

    public void OnLongPress()
    {
        if (_pid.ExIsNullOrEmpty()) { return; }
        var _player = PlayerData.GetPlayerByPlayerId(_pid);
        PBAudio.Play(AudioID.Click2);
        _player.AddBigCardObj(MainControl.NowCanvas, true);
    }

    /// <summary>
    /// Every child of the parent, this card included, needs an EditCitadelCard component.
    /// </summary>
    private void DisenableSelect()
    {
        Transform _parent = this.gameObject.transform.parent;
        for (int i = 0; i < _parent.childCount; i++)
        {
            _parent.GetChild(i).GetComponent<EditCitadelCard>().Select = false;
        }
    }
}
