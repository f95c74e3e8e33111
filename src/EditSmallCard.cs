/*
 * Shows one hero as a small selectable card in the replacement list. SetData resets the labels,
 * creates the card once and afterwards only refreshes it, and routes its clicks through OnClick to
 * the callback given by the list. It then marks the card as the slot's current hero, already in
 * the team, or sharing a CardOId with a team member, and applies the selection state. Select adds
 * or removes the highlight object and picks its variant by whether this card is the slot's current
 * hero.
 */
using UnityEngine;
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using Common.Audio;
using HeavyDutyInspector;

using Assets.Common.Scripts.Datas.UIData;
using UnityEngine.UI;

public class EditSmallCard : MonoBehaviour 
{
    string _pid;
    int _oid;
    GameObject card;
    bool _usingflag = false;
    bool _sameflag = false;

    [Comment("使用中標籤 - 當前配置", CommentType.Info)]
    public GameObject CurrentUsingLabel;
    [Comment("使用中標籤 - 配置中", CommentType.Info)]
    public GameObject UsingLabel;
    [Comment("卡片選擇物件位置", CommentType.Info)]
    public GameObject SelectObjPoint; 
    [Comment("同名武將壓黑", CommentType.Info)]
    public GameObject SameOIDLabel;
    [Comment("小卡位置", CommentType.Info)]
    public GameObject Position;
    EditUIData _uiData;
    /// <summary>
    /// Team pid list that showLable scans for this card's pid and CardOId.
    /// </summary>
    Json _list;
    System.Action<object[]> _cilckChange;

    bool _selectMode;
    string _tempHeroPid = null;

    bool _select = false;
    public string PID { get { return _pid; } }

    public void SetData(string pid, Json list, System.Action<object[]> clickChange, EditUIData data, bool showLebel)
    {
        reset();
        _pid = pid;
        _list = list;
        _selectMode = showLebel;
        _cilckChange = clickChange;
        _uiData = data;

        // The player is looked up through the temp team data, so TempTeamDats must be set before
        // this call.
        PlayerDB playerInfo = _uiData.TempTeamDats.GetPlayerFromTempData(_pid);
        //第一次會是NULL
        if (card == null)
        {
            card = playerInfo.AddSmallCardObj(Position);
        }
        else
        {
            card.GetComponentInChildren<PlayerSmallCardV2>().ResetUI(playerInfo);
        }

        // The click handler is bound again on every call so that it points to this component's
        // OnClick.
        card.GetComponent<PlayerSmallCardV2>().ResetClickEvent(OnClick);

        UpdateLebel();

        // Must run after UpdateLebel, which sets the _tempHeroPid that the Select setter reads.
        Select = showLebel;
    }

    /// <summary>
    /// Reads the EditUIData registered for the edit controller in the global UIDatas, not the
    /// _uiData field, to find the hero in the slot being changed.
    /// </summary>
    void UpdateLebel()
    {
        PlayerTeamData temDatas;
        EditUIData m_data = (EditUIData)Common.Data.PBDatas.UIDatas.UI(SID.EditController);

        temDatas = m_data.TempTeamDats;

        Json currentPlayerId = temDatas.PlayerId[m_data.ChangeIndex];
        _tempHeroPid = (string)currentPlayerId;

        if (_pid == (string)currentPlayerId)
            CurrentUsingLabel.SetActive(true);
           else
            showLable();

       
    }
    void reset()
    {
        _tempHeroPid = null;
        _uiData = null;
        _usingflag = false;
        _sameflag = false;
        Select = false;
        UsingLabel.SetActive(false);
        SameOIDLabel.SetActive(false);
        CurrentUsingLabel.SetActive(false);
    }
    /// <summary>
    /// Only the first match counts. A pid already in the team shows the using label and stops
    /// there; otherwise the first member with the same CardOId shows the same-name label.
    /// </summary>
    void showLable()
    {
        
        //檢查是否使用中
        _usingflag = false;
        foreach (var item in _list)
        {
            string id = (string)item.Value;
            if (id == _pid)
            {
                _usingflag = true;
                UsingLabel.SetActive(_usingflag);
                return;
            }
        }
        //檢查是否有相當的武將
        _oid = PlayerData.GetPlayerByPlayerId(_pid).CardOId;
        foreach (var item in _list)
        {
            string pid = (string)item.Value;
            int itemOid = PlayerData.GetPlayerByPlayerId(pid).CardOId;
            if (itemOid == _oid)
            {
                _sameflag = true;
                SameOIDLabel.SetActive(true);
                return;
            }
        }
        
       
    }

    /// <summary>
    /// On true, a different highlight variant is created for the slot's current hero. On false,
    /// every child under SelectObjPoint is removed.
    /// </summary>
    public bool Select 
    { 
        get
        {
            return _select;
        }
        set
        {
            if (value)
            {
                if (_tempHeroPid != null && _pid == _tempHeroPid)
                    SelectSmallCardObj.Create(SelectObjPoint, false);
                else
                    SelectSmallCardObj.Create(SelectObjPoint, true);
            }
            else
                SelectObjPoint.ExRemoveAllChildren();
            _select = value;
        }
    }

    public void OnClick()
    {
        // The click sound plays only once a card object exists, but the pid is passed to the
        // callback either way.
        if (card) PBAudio.Play(AudioID.Click2);

        if (_cilckChange != null)
            _cilckChange(new object[] { _pid });
    }
}
