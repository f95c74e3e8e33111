/*
 * Stage controller for the technology screen. When connected, AwakeStage builds the title bar with
 * its guide pointer and return action, creates the guide operation panel and raises itself to the
 * top order. It then plays the edit-page music and opens the main page on the tab stored in the
 * stage's UI data, whether or not it is connected. ShowStage only activates the object, and
 * returning shows the team controller theme.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Stage;
using Assets.Common.Scripts.Datas.UIData;
using UnityEngine.UI;
using static Common.Data.PBDatas;
using Common.Settings;
using UnityEngine;

public class TechnologyController : BaseUIStage
{
    [HeavyDutyInspector.Comment("科技院主篩選頁面", HeavyDutyInspector.CommentType.Info)]
    public TechnologyMain _TechnologyMain;
    
    [HeavyDutyInspector.Comment("右上角已解鎖文字", HeavyDutyInspector.CommentType.Info)]
    public Text _unlockTitle;

    [HeavyDutyInspector.Comment("右上角已解鎖數量", HeavyDutyInspector.CommentType.Info)]
    public Text _unlockAmount;

    [HeavyDutyInspector.Comment("右上角屬性Icon", HeavyDutyInspector.CommentType.Info)]
    public Image _unlockIcon;

    private void ShowPage()
    {
    }

    public override void AwakeStage()
    {
        base.AwakeStage();
        if(Engine.Net.NetManager.IsConnectToServer())
        {
            GuideBook.GuideBookPointerData pointPage = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.EDIT_TEAM, GuideBook.SubPageType.Tech, 1);
            UITitle.CreateTitle(this.gameObject, PBSettingsV3.Technology.String[28].Msg, OnReturn, pointPage);
            GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.Tech);
            base.gameObject.transform.ExSetHighestOrder();// 設置最上層
        }    
        Common.Audio.PBAudio.Play(AudioID.BG_EditPage);//playsound
        // Runs even when offline, so UIData must already be a TechnologyUIData for the cast in
        // UIdata to work.
        Initial();
    }

    void Initial()
    {
        _TechnologyMain.ShowPage(UIdata.NowTab);
    }

    public TechnologyUIData UIdata
    {
        get
        {
            var data = (TechnologyUIData)UIData;
            return data;
        }
    }

    public Action OnReturn
    {
        get
        {
            // A new delegate is built on each read; invoking it starts the coroutine that shows
            // the team controller.
            return ()=>{
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.TeamController));
            };
        }
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        this.gameObject.SetActive(true);
        yield break;
    }

    public override SID NowSID
    {
        get
        {
            return SID.TechnologyController;
        }
    }

    /// <summary>
    /// Performs the same cast as UIdata.
    /// </summary>
    public TechnologyUIData TechnologyData
    {
        get
        {
            return (TechnologyUIData)UIData;
        }
    }

    public IEnumerator GetItemInfo()
    {
        yield break;
    }
}
