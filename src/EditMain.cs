/*
 * Drives the team editing screen. init stores the shared EditUIData and builds the title bar.
 * updateUI copies the current group's saved team into TempTeamDats unless an edit is pending, then
 * rebuilds the hero cards and tab states. Switching tabs goes through changeTeam, which asks
 * before dropping an incomplete team, saves a changed one with RID52 and only then loads the new
 * group. SaveTeam writes the team the server accepted back into PlayerData and resets the temp
 * data, while resetTeam keeps only the first slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Cyrevio;
using Cyrevio.UI;
using Common.Settings;
using Common.Data;
using static Common.Data.PBDatas;
using Common.Players;
using Assets.Edit.Scripts;
using Assets.Common.Scripts.Datas.UIData;
using HeavyDutyInspector;

public class EditMain : MonoBehaviour
{
    [Comment("TAB", CommentType.Info)]
    public TabButtonGroup Group;
    public TabButton[] Tabs;

    public WarPuzzlePanel PuzzlePanel;

    /// <summary>
    /// Holds one container per team slot. createPlayers reads TempTeamDats at each of these
    /// indexes, so the temp lists need at least as many entries.
    /// </summary>
    [Comment("編組英雄位置", CommentType.Info)]
    public GameObject[] HeroContainers;

    [Comment("前往防禦編組按鈕", CommentType.Info)]
    public Button GoCitadelBtn;
  
    public EditUIData _uiData;

    public void init(EditUIData data)
    {
        _uiData = data;

        /* 引導書確認 */
        _uiData.InGroup = _uiData.NowGroup;

        GuideBook.GuideBookPointerData gbData = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.EDIT_TEAM, GuideBook.SubPageType.EditTeam, 1);
        UITitle.CreateTitle(gameObject, PBSettingsV3.String[1052].Msg, OnReturn, gbData);
        // The citadel button is usable only once CitadelBtn reports it unlocked.
        GoCitadelBtn.interactable = CitadelBtn.UnLockYet;
    }

    public void updateUI()
    {
        // 改成只有在沒換過人的時候，才會重新針對資料做設定--20131115
        if (!_uiData.ChangeFlag)
        { 
            Json OdPlayerId = Json.Parse(PlayerData.GetPlayerTeamDatas(_uiData.NowGroup).PlayerId.ToString());//記舊
            Json OdPlayerTec = new Json();
            for (int i = 0; i < OdPlayerId.Count; i++)
            {
                // Each slot's army id comes from that player's record, paired by index with the
                // pid list.
                OdPlayerTec[i] = PlayerData.GetPlayerByPlayerId((string)OdPlayerId[i]).PlayerTecID;
            }
            _uiData.TempTeamDats = new EditTempTeamData(OdPlayerId, OdPlayerTec);
        }




        //Set Title
        PuzzlePanel.InitialEditTeam(_uiData.NowGroup);

        createPlayers();

        ////set Tab btn
        Tabs.ForEach(e => e.IsOnWithoutDispatchEvent = false);
        // Tabs are indexed by group number. The silent setter moves the highlight without firing
        // the tab's event, which would otherwise start another team switch.
        Tabs[_uiData.NowGroup].IsOnWithoutDispatchEvent = true;

    }

    void createPlayers()
    {
        for (int i = 0; i < HeroContainers.Length; i++)
        {
            CreatePlayerInfo(HeroContainers[i], i);
        }
    }

    public void CreatePlayerInfo(GameObject parent, int index)
    {
        string pid = (string)_uiData.TempTeamDats.PlayerId[index];
        int tecID = (int)_uiData.TempTeamDats.TecId[index];
        PlayerDB playerData = PlayerData.GetPlayerByPlayerId(pid);
        int arm = PlayerData.GetStepByTecID(tecID, 0);
        // A tec id of 0 means no army, so the card receives null instead of an army.
        PlayerNewArmy temptecID = tecID == 0 ? null : new PlayerNewArmy(tecID, arm);

        EditHeroCard HeroCard = EditHeroCard.AddCardObj(parent, playerData, temptecID);
        HeroCard.init(_uiData, pid, tecID, index);
    }

    void onCheckTeam(int num)
    {        
        CoroutineV2.StartCoroutine(changeTeam(num));
    }

    /// <summary>
    /// param[0] carries the outcome and starts true, so an unchanged team switches at once. A team
    /// with an empty slot clears it and asks for confirmation, and the switch then happens only
    /// through OnYesGivUp. A changed team waits for SaveTeam, which sets it from the server reply.
    /// </summary>
    IEnumerator changeTeam(int num)
    {
        object[] param = new object[] { true };
        if (checkChange)
        {
            param[0] = false;
            CommonMessage.createYesNoUI(PBSettingsV3.String[16008].Msg, delegate(object[] x) { OnYesGivUp(num); }, OnCancel);
        }
        else if(_uiData.ChangeFlag)
            yield return CoroutineV2.StartCoroutine(SaveTeam(param));

        if ((bool)param[0])
        {
            // SAVE_TEAM is dispatched before the group changes, and UPDATE_TEAM_NUM after.
            PlayerData.PlayerEvent.DispatchCallback(UpdatePlayerData.Event.UpdatePlayerDataType.SAVE_TEAM, new object[] { num });
            changeTeamData(num);
            
            PlayerData.PlayerEvent.DispatchCallback(UpdatePlayerData.Event.UpdatePlayerDataType.UPDATE_TEAM_NUM, new object[] { num });
        }
    }

    /// <summary>
    /// Sends RID53 to set the active team number. Only status 0 stores num in CurrectTeamNum;
    /// statuses 11 and 12 pick their own messages and any other status the generic one. An
    /// incorrect result changes nothing.
    /// </summary>
    public static IEnumerator SaveTeamNum(int num)
    {
        DebugEx.Log("SendRID53 : 儲存玩家編組");
        var req = new RID53Request(num);

        yield return Engine.Net.NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            if ((int)req.Status != 0)
            {
                int error = 16004;
                switch (req.Status)
                {
                    case 11:
                        error = 16006;
                        break;
                    case 12:
                        error = 16007;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
   
            }
            else
            {
                PlayerData.CurrectTeamNum = num;
     
            }
        }
    }
    /// <summary>
    /// 按取消後 變但到原本的Tab
    /// </summary>
    /// <param name="obj"></param>
    void OnCancel(object[] obj)
    {
        Tabs.ForEach(e => e.IsOnWithoutDispatchEvent = false);
        Tabs[_uiData.NowGroup].IsOnWithoutDispatchEvent = true;
    }


    /// <summary>
    /// Returns true when any entry equals an empty string, which marks an empty slot.
    /// </summary>
    bool checkTemaNum(Json data)
    {
        foreach (var item in data)
        {
            string str = (string)item.Value;
            if (str == string.Empty) return true;

        }
        return false;
    }

    /// <summary>
    /// True when either the pid list or the tec id list of the temp team has an empty slot.
    /// </summary>
    public bool checkChange
    {
        get
        {
            if (checkTemaNum(_uiData.TempTeamDats.PlayerId) || checkTemaNum(_uiData.TempTeamDats.TecId)) return true;



            return false;
        }
    }
  
    /// <summary>
    /// Drops the pending edits before loading the new group, so updateUI reads the saved data
    /// again.
    /// </summary>
    void OnYesGivUp(int num)
    {
        _uiData.ResetTempData();
        changeTeamData(num);
    }

    /// <summary>
    /// Reports success through param[0] when it is given, and succeeds at once without a request
    /// when nothing changed. On status 0, the temp pids and tec ids become the saved team and each
    /// player's PlayerTecID, and the temp data is reset. Otherwise, statuses 11, 12 and 13 map to
    /// their own messages, 14 shows a fixed text and any other status shows the generic one, and
    /// the flag is set false.
    /// </summary>
    public IEnumerator SaveTeam(object[] param = null)
    {
        if (!_uiData.ChangeFlag)
        {
            if (param != null)
                param[0] = true;
            yield break;
        }

        DebugEx.Log("SendRID52 : 儲存玩家編組");
        
        //存檔
        Json sendData = sendTeamData(_uiData.TempTeamDats.PlayerId);
        var req = new RID52Request(_uiData.NowGroup, sendData);

        yield return Engine.Net.NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                PlayerData.GetPlayerTeamDatas(_uiData.NowGroup).PlayerId = _uiData.TempTeamDats.PlayerId;

                Json playerList = _uiData.TempTeamDats.PlayerId;
                for (int i = 0; i < playerList.Count; i++)
                {
                    PlayerData.GetPlayerByPlayerId((string)playerList[i]).PlayerTecID = (int)_uiData.TempTeamDats.TecId[i];
                }
                PlayerData.GetPlayerTeamDatas(_uiData.NowGroup).TecId = _uiData.TempTeamDats.TecId;
                setHeroArmyID(_uiData.TempTeamDats.PlayerId);
                _uiData.ResetTempData();
                if (param != null)
                {
                    param[0] = true;
                }
            }
            else
            {
                int error = 16004;
                switch (req.Status)
                {
                    case 11:
                        error = 16005;
                        break;
                    case 12:
                        error = 16006;
                        break;
                    case 13:
                        error = 16007;
                        break;
                }
                if (req.Status == 14)
                {
                    //針對某些情況需要顯示通用錯誤訊息
                    CommonMessage.createOkUI("武將派遣中，無法替換編組");
                }
                else
                {
                    CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
                }

                if (param != null)
                    param[0] = false;
            }
        }
    }

    void setHeroArmyID(Json heros)
    {
        int end = heros.Count;
        for (int i = 0; i < end; i++)
        {
            PlayerDB data = PlayerData.GetPlayerByPlayerId((string)heros[i]);
            data.PlayerTecID = (int)_uiData.TempTeamDats.TecId[i];
        }
    }

    /// <summary>
    /// Pairs each pid with the tec id at the same index; for example, pids A,B and tec ids 7,0 give
    /// [[A,7],[B,0]].
    /// </summary>
    Json sendTeamData(Json heros)
    {


        Json ret = new Json();
        ret.IsArray = true;
        for (int i = 0, end = heros.Count; i < end; i++)
        {
            Json hero2Arm = new Json();
            hero2Arm.IsArray = true;
            hero2Arm[0] = heros[i];
            hero2Arm[1] = _uiData.TempTeamDats.TecId[i];
            ret[i] = hero2Arm;
        }
        return ret;
    }

    void changeTeamData(int num)
    {
        _uiData.NowGroup = num;
        updateUI();
    }

    public void OnResetTeam()
    {
        CommonMessage.createYesNoUI(PBSettingsV3.String[16003].Msg, resetTeam, null, PBSettingsV3.String[16002].Msg);
    }
    /// <summary>
    /// Keeps the first slot's hero and tec id and empties the other four. Setting ChangeFlag keeps
    /// updateUI from reloading the saved team over this.
    /// </summary>
    void resetTeam(object[] param = null)
    {
        string pid = (string)_uiData.TempTeamDats.PlayerId[0];
        string tecid = (string)_uiData.TempTeamDats.TecId[0];
        _uiData.TempTeamDats = null;
        _uiData.TempTeamDats = new EditTempTeamData(emptyTeam(pid), emptyTeam(tecid));
        _uiData.ChangeFlag = true;
        updateUI();
    }

    /// <summary>
    /// Always builds five entries: the first holds the given value and the rest are empty strings.
    /// </summary>
    Json emptyTeam(string pid)
    {
        Json playerIDs = new Json();
        playerIDs.IsArray = true;
        for (int i = 0; i < 5; i++)
        {
            if (i == 0)
                playerIDs[i] = (Json)pid;
            else
                playerIDs[i] = (Json)string.Empty;
        }
        return playerIDs;
    }
    #region Button
    private enum BtnWay
    {
        Pre,
        Next
    }

    public void GoToTeam(TabButton tab)
    {
        // Tab names are expected to carry six leading characters followed by a one-based number.
        // Removing the six characters and subtracting one gives the group index.
        int num = System.Convert.ToInt16(tab.name.Remove(0, 6)) - 1;
        onCheckTeam(num);
    }

    public System.Action OnReturn
    {
        get
        {
            return delegate
            {

                // Goes back to the main menu theme.
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController, null));
            };
        }
    }

    public void GotoCitadel()
    {
        // Passes this controller's id so the citadel screen can tell where it was opened from.
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CitadelController, new object[] { SID.EditController }));
    }
    #endregion


}
