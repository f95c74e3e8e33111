/*
 * Screen for picking owned players and selling them to the server in one batch. FilterList builds
 * _playerList from the sellable list, dropping locked players and team members, and the scroll
 * view calls SetCardBox for each visible card. Card clicks and the one-star and two-star tabs go
 * through AddFired and RemoveFired, which keep _selectPlayerIDList, the TotalSellMoney sum and the
 * card highlights in step. OnSell asks for confirmation, then Sell posts the IDs and, on success,
 * removes the sold players locally and resets the selection. A lock-change callback registered in
 * AwakeStage and removed in EndStage rebuilds the list and drops any pick that becomes locked.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;
using Cyrevio.UI;
using HeavyDutyInspector;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using Common.Players;
using Engine.Net;
using Common.Data;
using Common.Settings;
using Engine.Resource;
using Engine.Utility;
using Common.Audio;
using Common.UI;


public class FireMain : BaseUIStage
{

    [Comment("球員數量", CommentType.Info)] public Text PlayersNum;

    [Comment("選單物件", CommentType.Info)] public ScrollRectV2 LayoutGroup;


    [Comment("販賣鈕", CommentType.Info)] public GameObject SellBtn;


    [Comment("下方裝卡片容器", CommentType.Info)] public GameObject CardsContainer;

    [Comment("收獲銀兩", CommentType.Info)] public Text SellMoney;

    [Comment("篩選Title", CommentType.Info)] public Text SelectTitle;

    [Comment("一星二星篩選", CommentType.Info)] public TabButton[] TabOneTwoStar;

    [Comment("Title", CommentType.Info)] public Text TitleTxt;

    /// <summary>
    /// Player IDs backing the scroll items; an item index from the scroll view indexes this list
    /// directly.
    /// </summary>
    IList<string> _playerList;
    /// <summary>
    /// Current sale selection. It is built only when connected, changed through AddFired and
    /// RemoveFired, and cleared after a successful sale.
    /// </summary>
    protected IList<string> _selectPlayerIDList;
    /// <summary>
    /// Backing value for TotalSellMoney; write through the property so the label refreshes.
    /// </summary>
    int _totalSellMoney;


    public override SID NowSID { get { return SID.FireController; } }
    public override void AwakeStage()
    {
        // Without a server connection the list and selection are never created, which is why the
        // Cancel methods check for null.
        if (NetManager.IsConnectToServer())
        {
            UITitle.CreateTitle(this.gameObject, PBSettingsV3.String[1251].Msg, OnReturn);
            setPlayerList();
            _selectPlayerIDList = new List<string>();
            UpdateFiredInfo();
        }
        PBAudio.Play(AudioID.BG_EditPage);
        // Shows the starting sum (0) whether or not the screen is connected.
        updateSellMoney();
        // EndStage removes this callback; without that, the event would keep calling into this
        // screen after it ends.
        PlayerBigCardV2.BigCardEvent.AddCallback(PlayerBigCardEventType.Update_Lock, UpdateFromPlayerBigCard);
    }
    /// <summary>
    /// obj[0] must be the changed PlayerDB. The list is rebuilt first so a newly locked player
    /// drops out of view, then that player is deselected if it was picked. The break follows
    /// RemoveFired because it changes the list being enumerated, and continuing the foreach would
    /// throw.
    /// </summary>
    void UpdateFromPlayerBigCard(object[] obj = null)
    {
        var tempCard = (PlayerDB)obj[0];
        FilterList();
        foreach (string pid in _selectPlayerIDList)
        {
            if (pid == tempCard.PlayerId && tempCard.Lock)
            {
                RemoveFired(pid);
                break;
            }
        }
    }

    /// <summary>
    /// Also passed as the completion callback to the filter UI and called after a successful sale.
    /// </summary>
    void setPlayerList()
    {
        PlayersNum.text = PBDatas.PlayerData.GetPlayerNumStr;
        FilterList();
    }
    /// <summary>
    /// Called by the scroll view for each item it shows. Team members get the team flag, and the
    /// selection flag comes from membership in _selectPlayerIDList.
    /// </summary>
    public void SetCardBox(int index, GameObject go)
    {
        if (_playerList.Count < 0) { return; }
        string pid = _playerList[index];

        bool isSelect = _selectPlayerIDList.Contains(pid);
        if (PBDatas.PlayerData.IsInTeam(pid) || PBDatas.PlayerData.IsInDefanceTeam(pid))
        {
            go.GetComponent<BoxSmallCard>().SetBoxData(pid, clickBoxCard, true, isSelect);
        }
        else
        {
            go.GetComponent<BoxSmallCard>().SetBoxData(pid, clickBoxCard, false, isSelect);
        }

    }
    /// <summary>
    /// param[0] is the player ID and param[1] the clicked card. Team members are ignored, and the
    /// card's current IsSelect state decides whether the click removes or adds.
    /// </summary>
    protected void clickBoxCard(object[] param)
    {
        string pid = (string)param[0];

        if (PBDatas.PlayerData.IsInTeam(pid) || PBDatas.PlayerData.IsInDefanceTeam(pid))
        {
            return;
        }
        BoxSmallCard sBox = (BoxSmallCard)param[1];
        if (sBox.IsSelect)
        {
            RemoveFired(pid);
        }
        else
        {
            AddFired(pid);
        }

        UpdateFiredInfo();
    }

    /// <summary>
    /// The membership check stops a player's SellMoney from being counted twice; adding the same ID
    /// again changes nothing.
    /// </summary>
    void AddFired(string pid)
    {
        PlayerDB player = PBDatas.PlayerData.GetPlayerByPlayerId(pid);
        if (!_selectPlayerIDList.Contains(player.PlayerId))
        {
            _selectPlayerIDList.Add(player.PlayerId);
            TotalSellMoney += GetSellMoney(player);
            updateSelectLable(pid, true);
        }
    }

    /// <summary>
    /// Money is subtracted only for an ID that was selected, so the total stays equal to the sum
    /// over the current selection.
    /// </summary>
    void RemoveFired(string pid)
    {
        PlayerDB player = PBDatas.PlayerData.GetPlayerByPlayerId(pid);
        if (_selectPlayerIDList.Contains(player.PlayerId))
        {
            _selectPlayerIDList.Remove(player.PlayerId);
            TotalSellMoney -= GetSellMoney(player);
            updateSelectLable(pid, false);
        }
    }

    public int GetSellMoney(PlayerDB player)
    {
        return player.SellMoney;
    }
    /// <summary>
    /// The sell button is interactable exactly when at least one player is selected.
    /// </summary>
    protected void UpdateFiredInfo()
    {
        if (_selectPlayerIDList.Count > 0)
        {
            SellBtn.GetComponent<ButtonEx2>().interactable = true;
        }
        else
        {
            SellBtn.GetComponent<ButtonEx2>().interactable = false;
        }


    }
    /// <summary>
    /// Selects every star-1 player that is outside both teams and has Level and Born no greater
    /// than 1. Players already picked are left alone because of the AddFired guard.
    /// </summary>
    public void SelectAllOneStar()
    {

        for (int i = 0; i < _playerList.Count; i++)
        {

            string pid = _playerList[i];

            PlayerDB p = PBDatas.PlayerData.GetPlayerByPlayerId(pid);

            if (PBDatas.PlayerData.IsInTeam(pid) || PBDatas.PlayerData.IsInDefanceTeam(pid))
            {
                continue;
            }
            // Levelled or Born players are never bulk-selected; they can only be picked by hand.
            if (p.Level > 1 || p.Born > 1)
            {
                continue;
            }

            if (p.Star == 1)
            {
                AddFired(pid);
            }

        }

        UpdateFiredInfo();
    }

    /// <summary>
    /// Same rules as SelectAllOneStar, applied to star-2 players.
    /// </summary>
    public void SelectAllTwoStar()
    {

        for (int i = 0; i < _playerList.Count; i++)
        {
            string pid = _playerList[i];

            PlayerDB p = PBDatas.PlayerData.GetPlayerByPlayerId(pid);

            if (PBDatas.PlayerData.IsInTeam(pid) || PBDatas.PlayerData.IsInDefanceTeam(pid))
            {
                continue;
            }
            if (p.Level > 1 || p.Born > 1)
            {
                continue;
            }
            if (p.Star == 2)
            {
                AddFired(pid);
            }

        }

        UpdateFiredInfo();
    }

    /// <summary>
    /// Iterates over a copy because RemoveFired changes the selection. Only unlevelled, unborn
    /// star-1 picks are removed, so a star-1 player at level 2 that was picked by hand stays
    /// selected.
    /// </summary>
    public void CancelAllOneStar()
    {
        if (_selectPlayerIDList == null) { return; }
        IList<string> tempList = new List<string>(_selectPlayerIDList);

        for (int i = 0; i < tempList.Count; i++)
        {
            string pid = tempList[i];
            PlayerDB p = PBDatas.PlayerData.GetPlayerByPlayerId(pid);
            if (p.Level > 1 || p.Born > 1)
            {
                continue;
            }
            if (p.Star == 1)
            {
                RemoveFired(pid);
            }


        }

        UpdateFiredInfo();
    }

    /// <summary>
    /// Same as CancelAllOneStar, applied to star-2 picks.
    /// </summary>
    public void CancelAllTwoStar()
    {
        if (_selectPlayerIDList == null) { return; }
        IList<string> tempList = new List<string>(_selectPlayerIDList);
        for (int i = 0; i < tempList.Count; i++)
        {
            string pid = tempList[i];
            PlayerDB p = PBDatas.PlayerData.GetPlayerByPlayerId(pid);
            if (p.Level > 1 || p.Born > 1)
            {
                continue;
            }
            if (p.Star == 2)
            {
                RemoveFired(pid);
            }


        }

        UpdateFiredInfo();
    }
    /// <summary>
    /// Tab handler: switching the tab on bulk-selects and switching it off bulk-deselects.
    /// </summary>
    public void OnOneStar(bool isOn)
    {
        if (isOn)
        {
            SelectAllOneStar();
        }
        else
        {
            CancelAllOneStar();
        }

    }

    public void OnTwoStar(bool isOn)
    {
        if (isOn)
        {
            SelectAllTwoStar();
        }
        else
        {
            CancelAllTwoStar();
        }
    }

    /// <summary>
    /// Reaches only cards currently instantiated in the container; cards scrolled in later get
    /// their state from SetCardBox.
    /// </summary>
    void updateSelectLable(string pid, bool status)
    {
        BoxSmallCard[] cCardsCards = CardsContainer.GetComponentsInChildren<BoxSmallCard>();
        foreach (BoxSmallCard card in cCardsCards)
        {
            if (card.PID == pid)
            {
                card.SetSelect(status);
                break;
            }
        }
    }

    /// <summary>
    /// Does nothing with an empty selection. The message ID depends on isFilterCard, the total is
    /// inserted into the text, and Sell starts only when the user confirms.
    /// </summary>
    public void OnSell()
    {
        if (_selectPlayerIDList.Count > 0)
        {
            int msgID = isFilterCard ? 1255 : 1254;
            string msg = PBSettingsV3.String[msgID].Msg.ExCombineString(TotalSellMoney.ToString());
            CommonMessage.createYesNoUI(msg, x => CoroutineV2.StartCoroutine(Sell()), null, PBSettingsV3.String[1253].Msg);
        }
    }

    /// <summary>
    /// True when any selected player of the HERO kind has Born &gt; 1, Star &gt;= 3 or Level &gt;
    /// 1. Example: a star-3 hero at level 1 gives true, while a SELL_ONLY player at star 5 does not
    /// count.
    /// </summary>
    bool isFilterCard
    {
        get
        {
            for (int i = 0; i < _selectPlayerIDList.Count; i++)
            {
                PlayerDB p = new PlayerDB(_selectPlayerIDList[i], PBDatas.PlayerData.AllPlayers[_selectPlayerIDList[i]]);

                if (p.Born > 1 || p.Star >= 3 || p.Level > 1)
                {
                    if (p.Kind == PlayerKind.HERO)
                    {
                        return true;
                    }

                }
            }

            return false;

        }
    }
    /// <summary>
    /// Sends the selected IDs, in selection order, as one JSON array and waits for the reply.
    /// </summary>
    public IEnumerator Sell()
    {
        DebugEx.Log("SendRID123 : 解雇武將");
        Json fired = new Json();
        fired.IsArray = true;
        for (int i = 0; i < _selectPlayerIDList.Count; i++)
        {
            fired[i] = _selectPlayerIDList[i];
        }
        RID123Request req = new RID123Request(fired);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            // On success each sent ID is removed locally before setPlayerList rebuilds the list,
            // so sold players disappear from it. The total goes back to 0 through the property,
            // which also refreshes the label.
            if (req.Status == 0)
            {
                for (int i = 0; i < fired.Count; i++)
                {
                    string playerId = fired[i].StringValue;
                    PBDatas.PlayerData.RemovePlayer(playerId);
                }

                ResourceManager.AddResourceItemsFromServer(req.Result);
                TotalSellMoney = 0;
                _selectPlayerIDList.Clear();
                TabOneTwoStar.ForEach(c => c.IsOn = false);
                UpdateFiredInfo();
                setPlayerList();
                PBAudio.Play(AudioID.ReceiveReward);
            }
            else
            {
                // Statuses 11 to 15 each map to their own message, and any other nonzero status
                // uses the default. The selection is kept, and nothing here runs when
                // IsResultCorrect fails.
                int error = 16004;
                switch (req.Status)
                {
                    case 11:
                        error = 1256;
                        break;
                    case 12:
                        error = 1257;
                        break;
                    case 13:
                        error = 1258;
                        break;
                    case 14:
                        error = 1259;
                        break;
                    case 15:
                        error = 1260;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);

            }
        }
    }

    /// <summary>
    /// The setter refreshes the label, so every += and -= in AddFired and RemoveFired updates the
    /// display.
    /// </summary>
    int TotalSellMoney
    {
        get
        {
            return _totalSellMoney;
        }
        set
        {
            _totalSellMoney = value;
            updateSellMoney();
        }
    }
    void updateSellMoney()
    {
        SellMoney.text = _totalSellMoney.ToString();
    }
    /// <summary>
    /// Each read returns a new delegate that switches to the team screen.
    /// </summary>
    public Action OnReturn
    {
        get
        {
            return () =>
            {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.TeamController));
            };
        }
    }


    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {

        yield break;
    }
    public override void EndStage()
    {
        PlayerBigCardV2.BigCardEvent.RemoveCallback(PlayerBigCardEventType.Update_Lock, UpdateFromPlayerBigCard);
    }

    /// <summary>
    /// Turns both star tabs off before opening the filter UI, which calls setPlayerList when it
    /// finishes.
    /// </summary>
    public void OnClickFilter()
    {
        foreach (TabButton tabBtn in TabOneTwoStar)
        {
            tabBtn.IsOn = false;
        }
        PlayerClassifyUI.Show(ThisUIData.FilterData, setPlayerList, SortMsgType.NORMAL);
    }

    /// <summary>
    /// A direct cast, so it throws if UIData is not a FireUIData.
    /// </summary>
    FireUIData ThisUIData
    {
        get
        {
            return (FireUIData)UIData;
        }
    }
    void FilterList()
    {
        if (SelectTitle != null)
        {
            SelectTitle.text = SortCardMethod.GetTitle(ThisUIData.FilterData.Type);
        }
        // Locked players and team members are skipped; kinds other than HERO and SELL_ONLY are
        // dropped.
        IList<string> sellList = PBDatas.PlayerData.GetCanBeSellList;
        IList<string> tempList = new List<string>();
        IList<string> sellBeastList = new List<string>();


        for (int i = 0; i < sellList.Count; i++)
        {
            string plyid = sellList[i];
            PlayerDB ply = PBDatas.PlayerData.GetPlayerByPlayerId(plyid);
            if (ply.Lock)
            {
                continue;
            }
            if (PBDatas.PlayerData.IsInTeam(plyid) || PBDatas.PlayerData.IsInDefanceTeam(plyid))
            {
                continue;
            }
            if (ply.Kind == PlayerKind.HERO)
            {
                tempList.Add(plyid);
            }
            else if (ply.Kind == PlayerKind.SELL_ONLY)
            {
                sellBeastList.Add(plyid);
            }
        }
        // The hero and sell-only lists are filtered and reversed separately, then the heroes are
        // merged into the sell-only list with ExAdd.
        var list = SortCardMethod.GetFilterList(tempList, ThisUIData.FilterData);
        list.Reverse();
        var tempSell = SortCardMethod.GetFilterList(sellBeastList, ThisUIData.FilterData);
        tempSell.Reverse();
        list.ForEach(c => tempSell.ExAdd(c));
        _playerList = tempSell;
        // Setting itemCount makes the scroll view request cards through SetCardBox; it jumps back
        // to the first item only when there is at least one.
        LayoutGroup.itemCount = _playerList.Count;
        if (LayoutGroup.itemCount > 0)
        {
            LayoutGroup.ScrollToItem(0, false);

        }
    }
}
