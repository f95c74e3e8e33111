using System;
using Common.Players;
using HeavyDutyInspector;
using UnityEngine;
using static Common.Data.PBDatas;

/// <summary>
/// 選卡格子: a small card of one of the player's heroes, with a selected mark and an in-team
/// mark. A click hands [pid, this box] to the owner's callback. An empty box has no PID.
/// </summary>
public class BoxSmallCard : MonoBehaviour
{
    [Comment("小卡位置", CommentType.Info)]
    public GameObject Position;

    [Comment("選取標籤", CommentType.Info)]
    public GameObject SelectLabel;

    [Comment("隊伍中標籤", CommentType.Info)]
    public GameObject InTeamLabel;

    private GameObject _card;
    private Action<object[]> _click;

    public string PID { get; private set; }

    /// <summary>
    /// The card's current record: a reply that replaces the record shows here at once.
    /// </summary>
    public PlayerDB PlayerInfo { get { return PID == null ? null : PlayerData.GetPlayerByPlayerId(PID); } }

    public bool IsSelect { get; private set; }

    public void SetBoxData(string pid, Action<object[]> click, bool isInTeam = false, bool isSelect = false)
    {
        PID = pid;
        _click = click;
        InTeamLabel.SetActive(isInTeam);
        SetSelect(isSelect);
        UpdateCard();
    }

    /// <summary>
    /// 轉生素材的格子
    /// </summary>
    public void SetEvolutionBoxData(string pid, Action<object[]> click, bool isInTeam, bool isSelect)
    {
        SetBoxData(pid, click, isInTeam, isSelect);
    }

    public void SetBoxInfo(string pid, Action<object[]> click)
    {
        SetBoxData(pid, click);
    }

    public void SetSelect(bool status)
    {
        IsSelect = status;
        SelectLabel.SetActive(status);
    }

    /// <summary>
    /// Redraws the card from the player's current data.
    /// </summary>
    public void UpdateCard()
    {
        if (PID == null)
        {
            return;
        }
        if (_card == null)
        {
            _card = PlayerInfo.AddSmallCardObj(Position);
        }
        else
        {
            _card.GetComponentInChildren<PlayerSmallCardV2>().ResetUI(PlayerInfo);
        }
        _card.GetComponent<PlayerSmallCardV2>().ResetClickEvent(OnClick);
    }

    /// <summary>
    /// 清空格子
    /// </summary>
    public void ResetCard()
    {
        PID = null;
        _click = null;
        Position.ExRemoveAllChildren();
        _card = null;
        InTeamLabel.SetActive(false);
        SetSelect(false);
    }

    public void OnClick()
    {
        if (_click != null && PID != null)
        {
            _click(new object[] { PID, this });
        }
    }
}
