/*
 * Implements the hero picker page for replacing the player in one team slot. init, only when
 * connected to the server, stores the shared EditUIData, builds the title with the return action
 * and shows the player count. OnEnable and the filter dialog's callback both run FilterList, which
 * rebuilds the filtered hero list and sizes the scroll view. A card click goes to
 * clickChangePlayer, which edits the temporary team at ChangeIndex, sets ChangeFlag and dispatches
 * a return to the main page.
 */
using System;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Event;
using EditDataEvent = Assets.Common.Scripts.Event.EditDataEvent;
using static Common.Data.PBDatas;
using Common.Players;
using Engine.Net;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;

public class EditHero : MonoBehaviour
{
    public EditUIData _uiData;

    [HeavyDutyInspector.Comment("球員數量", HeavyDutyInspector.CommentType.Info)]
    public Text PlayersNum;

    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
    public ScrollRectV2 LayoutGroup;

    [HeavyDutyInspector.Comment("篩選Title", HeavyDutyInspector.CommentType.Info)]
    public Text SelectTitle;

    /// <summary>
    /// Filtered hero ids; only its count is handed to the scroll view here.
    /// </summary>
    private IList<string> _heroList;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="data"></param>
    public void init(EditUIData data)
    {
        if (NetManager.IsConnectToServer())
        {

            this._uiData = data;

            UITitle.CreateTitle(this.gameObject, PBSettingsV3.String[1055].Msg,
                this.OnReturn, null);
            PlayersNum.text = PlayerData.GetPlayerNumStr;
        }
    }

    /// <summary>
    /// 運行後初始化資料
    /// </summary>
    private void OnEnable()
    {
        FilterList();
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// 設置球員球員
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
    public void SetCardBox(int index, GameObject go)
    {
    }

    public void OnClickEditSmallCard(object[] param)
    {
        this.clickChangePlayer(param);
    }

    /// <summary>
    /// Player ids of the temporary team. TecId in the same data is kept parallel by index.
    /// </summary>
    private Json TempPlayerIDs
    {
        get
        {
            return ThisUIData.TempTeamDats.PlayerId;
        }
    }

    /// <summary>
    /// 被選到欲替換
    /// </summary>
    /// <param name="param"></param>
    private void clickChangePlayer(object[] param)
    {
        // param[0] is the id of the chosen player.
        string playid = (string)param[0];

        //檢查看該球員是否已與隊上某一人交換
        bool isHaveChangePlayer = false;
        int changePlayerIndex = 0;
        // Finds the first slot already holding this exact player id.
        for (int i = 0; i < TempPlayerIDs.Count; i++)
        {
            if ((string)TempPlayerIDs[i] == playid)
            {
                isHaveChangePlayer = true;
                changePlayerIndex = i;
                break;
            }
        }

        //檢查編組內是否已有相同球員卡片
        bool isMatchPlayer = false;
        int matchPlayerIndex = 0;
        // Finds the first slot holding a card with the same CardOId. An exact id match also
        // matches here, but the first branch below takes precedence.
        var cardOId = PlayerData.GetPlayerByPlayerId(playid).CardOId;
        for (int i = 0; i < TempPlayerIDs.Count; i++)
        {
            var tempOId = PlayerData.GetPlayerByPlayerId((string)TempPlayerIDs[i]).CardOId;
            if (tempOId == cardOId)
            {
                isMatchPlayer = true;
                matchPlayerIndex = i;
                break;
            }
        }

        var tempTeamData = ThisUIData.TempTeamDats;
        // Swap case, for example team [A,B,C] with ChangeIndex 0 and C chosen gives [C,B,A]. If
        // the chosen player already sits at ChangeIndex, both writes put the same ids back.
        if (isHaveChangePlayer)
        {
            var sourcePlayerId = (string)TempPlayerIDs[changePlayerIndex];

            // 已有交換過 , A和B交換

            var destPlayerId = (string)TempPlayerIDs[ThisUIData.ChangeIndex];
            tempTeamData.PlayerId[ThisUIData.ChangeIndex] = sourcePlayerId;
            // Each PlayerId write is paired with a TecId write at the same index so the two arrays
            // stay aligned.
            tempTeamData.TecId[ThisUIData.ChangeIndex] = PlayerData.GetPlayerByPlayerId(sourcePlayerId).PlayerTecID;

            tempTeamData.PlayerId[changePlayerIndex] = destPlayerId;
            tempTeamData.TecId[changePlayerIndex] = PlayerData.GetPlayerByPlayerId(destPlayerId).PlayerTecID;

        }
        else if (isMatchPlayer)
        {
            // 編組內已有相同球員 A換B, 但B留到A
            var sourcePlayerId = playid;
            var destPlayerId = (string)TempPlayerIDs[ThisUIData.ChangeIndex];

            tempTeamData.PlayerId[ThisUIData.ChangeIndex] = sourcePlayerId;
            tempTeamData.TecId[ThisUIData.ChangeIndex] = PlayerData.GetPlayerByPlayerId(sourcePlayerId).PlayerTecID;

            // When the duplicate sits at ChangeIndex itself it was just overwritten, so nothing
            // moves.
            if (matchPlayerIndex != ThisUIData.ChangeIndex)
            {
                tempTeamData.PlayerId[matchPlayerIndex] = destPlayerId;
                tempTeamData.TecId[matchPlayerIndex] = PlayerData.GetPlayerByPlayerId(destPlayerId).PlayerTecID;
            }
        }
        else
        {
            // 單純更換替換
            tempTeamData.PlayerId[ThisUIData.ChangeIndex] = playid;
            tempTeamData.TecId[ThisUIData.ChangeIndex] = PlayerData.GetPlayerByPlayerId(playid).PlayerTecID;
        }

        // ChangeFlag makes EditController save the team when the stage ends.
        ThisUIData.ChangeFlag = true;
        ThisUIData.EditEvent.DispatchCallback(EditDataEvent.EditDataType.CHANGE_PLAYER_UI, new object[] { EditController.UIType.Main });
    }

    public void OnClickFilter()
    {
        // FilterList is passed as the callback, so the list rebuilds after filters change.
        PlayerClassifyUI.Show(_uiData.FilterData, this.FilterList, SortMsgType.NORMAL);
    }

    private EditUIData ThisUIData
    {
        get
        {
            return this._uiData;
        }
    }

    private void FilterList()
    {
        if (this.SelectTitle != null)
        {
            this.SelectTitle.text = SortCardMethod.GetTitle(this.ThisUIData.FilterData.Type);
        }

        // Filters and sorts the full hero list with the shared FilterData, which persists between
        // page visits.
        this._heroList = SortCardMethod.GetFilterList(PlayerData.GetHeroList, this.ThisUIData.FilterData);

        this.LayoutGroup.itemCount = this._heroList.Count;

        // Scrolls back to the first item after refiltering, but only when the list is non-empty.
        if(this.LayoutGroup.itemCount > 0)
        {
            this.LayoutGroup.ScrollToItem(0, false);
        }
    }

    public Action OnReturn
    {
        get
        {
            // A new delegate is built on each access; it returns to the main page.
            return () =>
            {
                this._uiData.EditEvent.DispatchCallback(EditDataEvent.EditDataType.CHANGE_PLAYER_UI, new object[] { EditController.UIType.Main });
            };
        }
    }
}
