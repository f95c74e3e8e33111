/*
 * Runs the team-edit stage and routes between its main, hero and army pages. AwakeStage casts
 * UIData to EditUIData, subscribes to page-change, team-number and save-team events, seeds the
 * current group and shows the main page. Hero and army cards dispatch CHANGE_PLAYER_UI, and
 * changeUI answers by building the matching page and hiding the main UI. EndStage removes the
 * three callbacks that AwakeStage added. CheckEndStage decides what has to be saved or confirmed
 * before the stage may close.
 */
using System.Collections;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Event;
using EditDataEvent = Assets.Common.Scripts.Event.EditDataEvent;
using Assets.Common.Scripts.Stage;
using Common.Audio;
using UnityEngine;

public class EditController : BaseUIStage
{
    /// <summary>
    /// 綁定UI
    /// </summary>
    [HeavyDutyInspector.Comment("編組主介面", HeavyDutyInspector.CommentType.Info)]
    public EditMain EditMainUI;

    /// <summary>
    /// 封裝UI標籤
    /// </summary>
    public enum UIType { Main, Hero, Army }

    /// <summary>
    /// 編輯介面封裝UIdata
    /// </summary>
    private EditUIData _data;

    public override SID NowSID
    {
        get { return SID.EditController; }
    }

    /// <summary>
    /// 開始執行的進入點
    /// </summary>
    public override void AwakeStage()
    {
        this._data = (EditUIData)UIData;

        // Each callback added here has a matching removal in EndStage; keep the two lists in sync.
        this._data.EditEvent.AddCallback(EditDataEvent.EditDataType.CHANGE_PLAYER_UI, this.changeUI);

        Common.Data.PBDatas.PlayerData.PlayerEvent.AddCallback(UpdatePlayerData.Event.UpdatePlayerDataType.UPDATE_TEAM_NUM, this.OnUpdateTeamGroup);
        Common.Data.PBDatas.PlayerData.PlayerEvent.AddCallback(UpdatePlayerData.Event.UpdatePlayerDataType.SAVE_TEAM, this.OnSaveTeamAndChangeIt);

        // NowGroup is seeded before EditMainUI.init so the first updateUI shows the current team.
        this._data.NowGroup = Common.Data.PBDatas.PlayerData.CurrectTeamNum;

        this.EditMainUI.init(this._data);
        this.EditMainUI.updateUI();

        changeUI(new object[] { UIType.Main });

        PBAudio.Play(AudioID.BG_EditPage);
    }

    /// <summary>
    /// 換頁
    /// </summary>
    private void changeUI(object[] param)
    {
        // param[0] must be a UIType. EditPage stores its int value: Main 0, Hero 1, Army 2.
        UIType type = (UIType)param[0];

        this._data.EditPage = (int)type;

        switch (type)
        {
            case UIType.Main:
                // Refreshes before showing, so edits made on the hero or army page appear on
                // return.
                this.EditMainUI.updateUI();
                this.EditMainUI.gameObject.SetActive(true);
                break;

            case UIType.Hero:
                EditHeroNew.initialAndShow(this.gameObject, this._data);
                this.EditMainUI.gameObject.SetActive(false);
                break;

            case UIType.Army:
                EditArmy.initialAndShow(this.gameObject, this._data);
                this.EditMainUI.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 換組被點
    /// </summary>
    /// <returns></returns>
    public IEnumerator SaveTeamAndUpdate()
    {
        yield break;
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        if (Common.Data.PBDatas.UserData.NeedTutorialStep == false)
        {
            GuideOperatePanel.ChcekCreateOperate(
                MainControl.NowCanvas,
                GuideBook.SubPageType.EditTeam);
        }
        yield break;
    }

    private void OnUpdateTeamGroup(object[] param)
    {
        // Setting both NowGroup and InGroup means this switch does not trigger the group-only save
        // in CheckEndStage.
        var groupIndex = (int)param[0];

        this._data.NowGroup = groupIndex;
        this._data.InGroup = groupIndex;

        this.EditMainUI.updateUI();
    }

    private void OnSaveTeamAndChangeIt(object[] param)
    {
        CoroutineV2.StartCoroutine(this.SavingAndChange(param));
    }

    private IEnumerator SavingAndChange(object[] param)
    {
        // Waits for the team save to finish before the group changes, so the save applies to the
        // group being left.
        yield return CoroutineV2.StartCoroutine(EditMainUI.SaveTeam(new object[] { true }));

        var groupIndex = (int)param[0];

        this._data.NowGroup = groupIndex;
        this._data.InGroup = groupIndex;
        // The save has completed, so pending composition changes are cleared.
        this._data.ChangeFlag = false;

        this.EditMainUI.updateUI();

        // Sends the team number only when it differs from the current one.
        if (Common.Data.PBDatas.PlayerData.CurrectTeamNum == groupIndex)
        {
            yield break;
        }

        CoroutineV2.StartCoroutine(EditMain.SaveTeamNum(groupIndex));
    }

    public override void EndStage()
    {
        Common.Data.PBDatas.PlayerData.PlayerEvent.RemoveCallback(UpdatePlayerData.Event.UpdatePlayerDataType.UPDATE_TEAM_NUM, this.OnUpdateTeamGroup);
        Common.Data.PBDatas.PlayerData.PlayerEvent.RemoveCallback(UpdatePlayerData.Event.UpdatePlayerDataType.SAVE_TEAM, this.OnSaveTeamAndChangeIt);

        this._data.EditEvent.RemoveCallback(EditDataEvent.EditDataType.CHANGE_PLAYER_UI, this.changeUI);
    }

    /// <summary>
    /// 確認是否結束本頁面
    /// </summary>
    public override IEnumerator CheckEndStage(object[] param)
    {
        // Checks run in order: unsaved edits in the main UI, then a changed composition, then a
        // group switch alone. param[0] carries the result, and param[1] is the Action that ends
        // the stage.
        if (this.EditMainUI.checkChange)
        {
            // 用戶有調整檢查
            CommonMessage.createYesNoUI(
                Common.Settings.PBSettingsV3.String[16008].Msg,
                (obj) => 
                {
                    this.OnYesGivUp((System.Action)param[1]);
                },
                null, System.String.Empty, System.String.Empty, System.String.Empty);

            // Writes false into param[0] and yields it. The stage ends only if the user confirms,
            // through OnYesGivUp.
            yield return param[0] = false;
        }
        else if (this._data.ChangeFlag)
        {
            // 如果有改組合，且同時切換組編號時
            yield return CoroutineV2.StartCoroutine(this.EditMainUI.SaveTeam(param));
        }
        else if (this._data.InGroup != this._data.NowGroup)
        {
            // 只有切換組編號
            yield return CoroutineV2.StartCoroutine(EditMain.SaveTeamNum(this._data.NowGroup));
        }
        else
        {
            //不用存檔
            yield return param[0] = true;
        }
    }

    private void OnYesGivUp(System.Action callBack)
    {
        //Reset Data
        this._data.ResetTempData();

        //End this Controller
        callBack();
    }
}
