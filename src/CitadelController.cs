/*
 * Runs the defense-team screen. It builds a team view and a hero-choice view inside one container
 * and switches between them, keeping edits in a temporary team on CitadelUIData. Choosing a slot
 * opens the choice view, and its callback returns to the team view. The return button first steps
 * back from the choice view and otherwise leaves the stage. CheckEndStage starts a save that sends
 * the temporary team to the server only when SaveFlag is set, and it assigns the team to the
 * player data on success.
 */
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using Battle;
using Common.Audio;
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using Engine.Utility;
using GuideBook;
using System.Collections;
using UnityEngine;

public class CitadelController : BaseUIStage
{
    /// <summary>
    /// The two views showUI can display. DEFENSE is the starting view and the only one that shows
    /// the switch and test buttons.
    /// </summary>
    private enum UIType
    {
        DEFENSE = 1,
        CHANGE = 2,
    }

    /// <summary>
    /// Target stage for LeaveStageGoNext. It stays MainMenuController unless GotoEdit changes it.
    /// </summary>
    private SID nextSID = SID.MainMenuController;

    public override SID NowSID { get { return SID.CitadelController; } }
    private GameObject TeamContainer = null;
    private GameObject ChangeContainer = null;

    private UIType _nowUIType;
    private GameObject Container;
    private GameObject SwitchButton;
    private GameObject TestButton;

    /// <summary>
    /// Set from the first ShowStage parameter when one is passed.
    /// </summary>
    private SID FromSID = SID.MainMenuController;

    public override void AwakeStage()
    {
        // Without a server connection the stage is left unbuilt, and the container and button
        // fields below stay null.
        if (!Engine.Net.NetManager.IsConnectToServer()) { return; }
        GuideBookPointerData _gData = new GuideBookPointerData(MainPageType.FIGHT, SubPageType.Citadel, 1);
        GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, SubPageType.Citadel);
        UITitle.CreateTitle(this.gameObject, PBSettingsV3.String[1551].Msg, OnReturn, _gData);
        // These lookups find child objects by exact name, so the prefab's child names must match.
        Container = this.gameObject.transform.FindChild("Container").gameObject;
        SwitchButton = this.gameObject.transform.FindChild("ChangeButton").gameObject;
        TestButton = this.gameObject.transform.FindChild("TestButton").gameObject;
        _nowUIType = UIType.DEFENSE;
        showUI();
        PBAudio.Play(AudioID.BG_EditPage);
    }

    private void showUI()
    {
        // Both views are created on the first showUI call and reused afterwards. The team starts
        // from the player's defense PIDs, turned into a string and parsed again into
        // TempDefenseTeamData. PlayerData receives this team only after a successful save.
        if (TeamContainer == null)
        {
            ThisUIData.TempDefenseTeamData = Json.Parse(PlayerData.DefenseTeamPIDs.ToString());
            var _heroInfo = PlayerData.GetDefenseAllHero(ThisUIData.TempDefenseTeamData);
            TeamContainer = TeamDefenseInfo.addObject(Container, _heroInfo);
        }

        if (ChangeContainer == null)
        {
            ChangeContainer = CitadelChooseHero.addObject(Container, ThisUIData);
        }

        // Everything is hidden first, then the switch below turns on only what the current view
        // needs.
        TeamContainer.SetActive(false);
        ChangeContainer.SetActive(false);
        SwitchButton.SetActive(false);
        TestButton.SetActive(false);

        switch (_nowUIType)
        {
            case UIType.DEFENSE:
                // When the flag is set, the team view is rebuilt from the temporary team and a
                // CLICK_DEFENSE_HERO event announces the current slot again. The flag is cleared
                // first, so this runs once per change.
                if (ThisUIData.UpdateTeamFlag)
                {
                    ThisUIData.UpdateTeamFlag = false;
                    var _heroInfo = PlayerData.GetDefenseAllHero(ThisUIData.TempDefenseTeamData);
                    TeamContainer.GetComponent<TeamDefenseInfo>().updateTeam(_heroInfo);
                    var _index = TeamContainer.GetComponent<TeamDefenseInfo>().NowIndex;
                    PlayerData.PlayerEvent.DispatchCallback(UpdatePlayerData.Event.UpdatePlayerDataType.CLICK_DEFENSE_HERO, new object[] { _index });
                }
                SwitchButton.SetActive(true);
                TestButton.SetActive(true);
                TeamContainer.SetActive(true);
                break;
            case UIType.CHANGE:
                ChangeContainer.SetActive(true);
                break;
        }

        // This runs in both views, so dragging is enabled even while the team view is hidden.
        TeamContainer.GetComponent<TeamDefenseInfo>().SetDragable(true);
    }

    public CitadelUIData ThisUIData { get { return (CitadelUIData)this.UIData; } }

    public override System.Collections.IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Example: param = { SID.CityController } sets FromSID to CityController. The cast through
        // int accepts a boxed int or a boxed SID.
        if (param != null && param.Length >= 1)
        {
            FromSID = (SID)(int)param[0];
        }
        yield break;
    }

    public override void EndStage()
    {
    }
    /// <summary>
    /// Switches to the choice view before calling Show. Show receives the selected slot index, the
    /// temporary team and ChooseReturnCall, which brings the team view back.
    /// </summary>
    public void OnClickOpenChooseUI()
    {
        _nowUIType = UIType.CHANGE;
        showUI();
        var _nowIndex = TeamContainer.GetComponent<TeamDefenseInfo>().NowIndex;
        ChangeContainer.GetComponent<CitadelChooseHero>().Show(_nowIndex, ThisUIData.TempDefenseTeamData, ChooseReturnCall);
    }

    public void ChooseReturnCall()
    {
        _nowUIType = UIType.DEFENSE;
        showUI();
    }

    public void GotoEdit()
    {
        nextSID = SID.EditController;
        LeaveStageGoNext();
    }

    private void LeaveStageGoNext()
    {
        // The main menu is opened with no parameters. Any other target receives CitadelController
        // as the stage to return to.
        if (nextSID == SID.MainMenuController)
        {
            CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController, null));
        }
        else
        {
            CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(nextSID, new object[] { SID.CitadelController }));
        }
    }

    public void GoTestingBattle()
    {
        GotoPreBattle(UserData.Id);
    }

    /// <summary>
    /// Being static, this can be called without an instance. It opens a citadel PVP battle-ready
    /// screen against player aID, with the citadel UIData's AfterBattleUpdate as the update
    /// callback.
    /// </summary>
    public static void GotoPreBattle(string aID)
    {
        var ui = (CitadelUIData)UIDatas.UI(SID.CitadelController);
        BattleSelectData data = BattleSelectData.PVPCitadel(aID);
        data.UpdateFlag = ui.AfterBattleUpdate;
        data.ClickAction = null;
        BattleReadyController.OpenBattleReadyUI(SID.CitadelController, data, BattleReadyUIType.Friend);
    }

    public IEnumerator SaveDefenseTeam()
    {
        // Nothing is sent unless SaveFlag is set.
        if (!ThisUIData.SaveFlag) { yield break; }
        DebugEx.Log("SendRID54 : 儲存玩家防禦編組");
        var _msg = new RID54Request(ThisUIData.TempDefenseTeamData);
        yield return Engine.Net.NetManager.Send(_msg);
        // Status 0 commits the team to PlayerData and resets the temporary data. Status 11 or 12
        // picks a specific message, and any other status shows the generic server error. When
        // IsResultCorrect is false, nothing happens here.
        if (_msg.IsResultCorrect())
        {
            if (_msg.Status == 0)
            {
                PlayerData.DefenseTeamPIDs = ThisUIData.TempDefenseTeamData;
                ThisUIData.ResetTempData();
            }
            else
            {
                const int ERROR_SERVER = 16004;
                const int PRE_ERROR = 16006;
                const int BATTLE_ERROR = 16007;
                int _errorCode = ERROR_SERVER;
                switch (_msg.Status)
                {
                    case 11: _errorCode = PRE_ERROR; break;
                    case 12: _errorCode = BATTLE_ERROR; break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[_errorCode].Msg);
            }
        }
    }

    public override IEnumerator CheckEndStage(object[] param)
    {
        // Waits one frame, then starts the save on CoroutineV2 without yielding to it, so this
        // method ends before the server replies.
        yield return 0;
        CoroutineV2.StartCoroutine(SaveDefenseTeam());
    }


    /// <summary>
    /// Each get returns a new delegate. From the choice view it steps back to the team view, and
    /// from the team view it leaves the stage.
    /// </summary>
    public System.Action OnReturn
    {
        get
        {
            return () =>
            {
                if (_nowUIType == UIType.DEFENSE)
                {
                    LeaveStageGoNext();
                }
                else
                {
                    _nowUIType = UIType.DEFENSE;
                    showUI();
                }
            };
        }
    }
}
