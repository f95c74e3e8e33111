/*
 * Stage for the team screen. On load it builds a title bar whose return action shows the main menu
 * stage, locks vertical scrolling while the tutorial is at the edit-team step, clears the
 * edit-team report flag and plays the edit-page music. GoEdit opens the edit stage and passes this
 * stage's SID along.
 */
using System;
using System.Collections;
using Assets.Common.Scripts.Stage;
using Common.Audio;
using Common.Data;
using static Common.Data.PBDatas;
using Common.Settings;
using HeavyDutyInspector;
using UniLinq;
using UnityEngine.UI;

public class TeamController : BaseUIStage
{
    [Comment("選單物件", CommentType.Info)]
    public ScrollRect ScrollObj;

    public override SID NowSID
    {
        get
        {
            return SID.TeamController;
        }
    }

    //載入時放的資訊
    public override void AwakeStage()
    {
        UITitle.CreateTitle(gameObject, PBSettingsV3.String[1051].Msg, OnReturn);

        if (PBDatas.UserData.TutorialId == TutorialStep.EDIT_TEAM)
        {
            // During the edit-team tutorial step the list cannot be scrolled vertically.
            ScrollObj.vertical = false;
        }

        PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.EditTeam, false);
        PBAudio.Play(AudioID.BG_EditPage);
    }

    //進場
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        yield break;
    }

    //離場清除
    public override void EndStage()
    {
    }

    public Action OnReturn
    {
        get
        {
            return () =>
            {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController));
            };
        }
    }

    public void GoEdit()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.EditController, SID.TeamController));
    }
}
