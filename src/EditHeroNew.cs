/*
 * Runs the hero replacement panel for one team slot. initialAndShow loads the prefab, attaches it
 * under a parent and calls init, which passes the shared EditUIData lists and two callbacks to the
 * sibling TeamEditHero. A card click either previews the candidate against the slot's current hero
 * in ComparePanel or, on a repeated click of the same card, commits the change into the temporary
 * team. Committing or returning dispatches the change-player UI event back to the main edit screen
 * and destroys this panel. Edits stay in TempTeamDats with ChangeFlag set, so saving is left to
 * the main screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyrevio;
using Common.Settings;
using static Common.Data.PBDatas;
using Common.Players;
using Common.Audio;
using HeavyDutyInspector;

using Dialogue;
using Assets.Common.Scripts.Datas.UIData;

public class EditHeroNew : MonoBehaviour
{
    [Comment("球員數量", CommentType.Info)]
    public Text PlayersNum;
    [Comment("篩選Title", CommentType.Info)]
    public Text SelectTitle;
    [Comment("選擇按鈕", CommentType.Info)]
    public ButtonEx2 SelectBtn; 
    [Comment("下方檢視比較面板", CommentType.Info)]
    public EditHeroCompare ComparePanel;

    public EditUIData _uiData;
    /// <summary>
    /// Holds the pid of the last clicked card. Comparing a new click with it is how a repeated
    /// click is detected, and clickChangePlayer reads the chosen hero from it.
    /// </summary>
    public string _changePid;


    /// <summary>
    /// The prefab must carry an EditHeroNew component, or GetComponent returns null and the init
    /// call throws.
    /// </summary>
    public static GameObject initialAndShow(GameObject parentObj, EditUIData data)
    {
        var prefab = (GameObject)Resources.Load("Edit/Prefab/EditHeroPanel", typeof(GameObject)) as GameObject;
        var oFunction = parentObj.ExAddChild(prefab);
        oFunction.GetComponent<EditHeroNew>().init(data);
        return oFunction;
    }
    public void init(EditUIData data)
    {
        _uiData = data;
        // Stays off until a card has been clicked, because clickChangePlayer relies on _changePid
        // being set.
        SelectBtn.interactable = false;
        ComparePanel.Clear();
        EditHero.init(data.FilterData, ThisUIData.TempTeamDats.PlayerId, OnClickSmallCard, OnReturn);
    }


    void setPlayerList()
    {
        PlayersNum.text = PlayerData.GetPlayerNumStr;
    }

    EditUIData ThisUIData { get { return _uiData; } }
    /// <summary>
    /// Looks up the component on every access, on this same GameObject.
    /// </summary>
    public TeamEditHero EditHero { get { return gameObject.GetComponent<TeamEditHero>(); } }

    public void OnClickChange()
    {
        clickChangePlayer();
    }

    /// <summary>
    /// param[0] must be the clicked card's pid string. Example: the slot holds A. Clicking B
    /// previews B, and clicking B again commits B. Clicking A twice only keeps previewing, since A
    /// already fills the slot.
    /// </summary>
    public void OnClickSmallCard(object[] param)
    {
        SelectBtn.interactable = true;
        string pid = (string)param[0];
        EditTempTeamData tempData = ThisUIData.TempTeamDats;
        tempData.OnClickTempChangePid = pid;
        Json currentHero = tempData.PlayerId[ThisUIData.ChangeIndex];
        bool toogleClickFlag = _changePid == pid;
        _changePid = pid;

        //如果是雙擊就確定換人,但有可能只是雙次點一樣的
        if (toogleClickFlag && (string)currentHero != pid)
        {
            clickChangePlayer();
        }
        else
        {

            updataInfo(pid);
        }
    }
    /// <summary>
    /// If the pid is already in the team, the two slots swap heroes, each taking its hero's tec
    /// army; for example, team A,B,C with ChangeIndex 0 and pid C becomes C,B,A. Otherwise, if a
    /// member shares the new hero's CardOId, that member's slot gets the outgoing hero and the new
    /// hero takes the edited slot. Otherwise the new hero simply replaces the slot. The first case
    /// wins when both loops match, because a hero already in the team also matches its own CardOId.
    /// </summary>
    void clickChangePlayer()
    {
        string pid = _changePid;
        Json playerList = ThisUIData.TempTeamDats.PlayerId;
        bool isInList = false;
        int listIndex = 0;
        for (int i = 0; i < playerList.Count; i++)
        {
            if ((string)playerList[i] == pid)
            {
                isInList = true;
                listIndex = i;
                break;
            }
        }

        bool isSameOldid = false;
        int sameOidIndex = 0;
        int selectOid = PlayerData.GetPlayerByPlayerId(pid).CardOId;
        for (int i = 0; i < playerList.Count; i++)
        {
            int oid = PlayerData.GetPlayerByPlayerId((string)playerList[i]).CardOId;
            if (oid == selectOid)
            {
                isSameOldid = true;
                sameOidIndex = i;
                break;
            }
        }

        PlayerTeamData editTempHero = ThisUIData.TempTeamDats;
        if (isInList)
        {
            string pidNew = (string)playerList[listIndex];
            string pidOld = (string)playerList[ThisUIData.ChangeIndex];

            editTempHero.SetPlayerHero(ThisUIData.ChangeIndex, pidNew);
            editTempHero.SetPlayerTecArmy(ThisUIData.ChangeIndex, PlayerData.GetPlayerByPlayerId(pidNew).PlayerTecID);
            editTempHero.SetPlayerHero(listIndex, pidOld);
            editTempHero.SetPlayerTecArmy(listIndex, PlayerData.GetPlayerByPlayerId(pidOld).PlayerTecID);
        }
        else if (isSameOldid)
        {
            string pidNewSame = pid;
            string pidOldSame = (string)playerList[ThisUIData.ChangeIndex];
            editTempHero.SetPlayerHero(sameOidIndex, pidOldSame);
            editTempHero.SetPlayerTecArmy(sameOidIndex, PlayerData.GetPlayerByPlayerId(pidOldSame).PlayerTecID);
            editTempHero.SetPlayerHero(ThisUIData.ChangeIndex, pidNewSame);
            editTempHero.SetPlayerTecArmy(ThisUIData.ChangeIndex, PlayerData.GetPlayerByPlayerId(pidNewSame).PlayerTecID);

        }
        else
        {
            editTempHero.SetPlayerHero(ThisUIData.ChangeIndex, pid);
            editTempHero.SetPlayerTecArmy(ThisUIData.ChangeIndex, PlayerData.GetPlayerByPlayerId(pid).PlayerTecID);

            // The team-change dialogue is skipped while the tutorial still needs steps.
            if ( ! UserData.NeedTutorialStep)
            {
                DialogueManager.CheckAndShowDialogue(SID.EditController, MainControl.NowCanvas, new object[] { DialogueTriggerType.TeamChangeHero }, null);
            }



        }
        PBAudio.Play(AudioID.Replace);


        // Marks the temp team as edited, so EditMain.updateUI keeps it instead of rebuilding it
        // from the saved team.
        ThisUIData.ChangeFlag = true;

        GoChangeUI();
    }

    /// <summary>
    /// Compares the hero now in the edited slot with the candidate and tells TeamEditHero which
    /// card is selected; the team itself is not changed here.
    /// </summary>
    void updataInfo(string pid)
    {
        PlayerTeamData tempData = ThisUIData.TempTeamDats;
        Json currentHero = tempData.PlayerId[ThisUIData.ChangeIndex];
        var firstP = PlayerData.GetPlayerByPlayerId((string)currentHero);
        var secondP = PlayerData.GetPlayerByPlayerId(pid);
        ComparePanel.SetHeroCompare(firstP, secondP);

        TeamEditHero editHero = GetComponent<TeamEditHero>();
        editHero.OnUpdateEditSelectHero(pid);


    }

    /// <summary>
    /// Asks the edit controller for its main UI and then destroys this panel, so nothing on it
    /// should be used after this call.
    /// </summary>
    void GoChangeUI()
    {
        _uiData.EditEvent.DispatchCallback(Assets.Common.Scripts.Event.EditDataEvent.EditDataType.CHANGE_PLAYER_UI, new object[] { EditController.UIType.Main });
        Destroy(gameObject);
    }

    #region Tab btn
    /// <summary>
    /// A new delegate is built on each read. init passes it to TeamEditHero as the return callback.
    /// </summary>
    public System.Action OnReturn
    {
        get
        {
            return delegate
            {

                GoChangeUI();
                
            };
        }
    }



    #endregion


}
