/*
 * Drives the city hub stage. On awake it plays the city music, sets the resource alert from the
 * map data, shows the FB gift alert and the ads button, and subscribes to the ads cooldown event,
 * which EndStage removes. ShowStage shows the City operation guide when one exists and is
 * unrecorded, and the stage dialogue otherwise. The Go and Open methods are button handlers: they
 * switch stages through MainMenuController.ShowTheme or open popups, and several pass
 * CityController as the stage to return to.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Common.Settings;
using HeavyDutyInspector;
using Common.GameDatas;
using Common.Data;
using Assets.Common.Scripts.Stage;
using static Common.Data.PBDatas;
using Dialogue;
using GuideBook;
using Common.Audio;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Datas;

public class CityController : BaseUIStage
{
    /// <summary>
    /// Holds the last state given to updateResBtn.
    /// </summary>
    private bool resFlag = false;

    [Comment("登入獎勵的時間", CommentType.Info)]
    public LoginRewardIconInfo LoginBuildingInfo;
    [Comment("資源按鈕", CommentType.Info)]
    public ButtonEx2 ResButton;
    [Comment("資源可領取提示", CommentType.Info)]
    public GameObject ResAlert;
    [Comment("廣告按鈕UI", CommentType.Info)]
    public PBAds AdsBtn;
    [Comment("FB提示", CommentType.Info)]
    public GameObject FBGiftAlert;

    public override SID NowSID { get { return SID.CityController; } }
    public override void AwakeStage()
    {
        PBAudio.Play(AudioID.BG_City);
        updateResBtn(isGet);

        DiplomacyUIData _data = (DiplomacyUIData)UIDatas.UI(SID.DiplomacyController);
        FBGiftAlert.SetActive(_data.FBFriend.CanReceiveFBGift);
        SetAdsDisplay();
    }

    //  顯示廣告按鈕
    private void SetAdsDisplay()
    {
        AdsBtn.SetUI(PBDatas.UserData.AdsOpen);

        // Added on every SetAdsDisplay call and removed in EndStage.
        PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.ADS_COOLCOUNT_OVER, AdsDisplayStaus);
    }

    public void AdsDisplayStaus(object[] param)
    {
        AdsBtn.SetUI(PBDatas.UserData.AdsOpen);
    }

    /// <summary>
    /// Read from the map stage's MapUIData, not from this stage's own data.
    /// </summary>
    private bool isGet { get { return MapData.CanReceiveRes; } }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // The guide opens only when a guide image row exists for City and the player has no guide
        // record for it. In that case the dialogue check is skipped.
        if (PBSettingsV3.GuideBook.OperatingImg.ContainsRow((int)SubPageType.City) && !PBDatas.UserData.IsInGuideRecord(SubPageType.City))
        {
            GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, SubPageType.City);
        }
        else
        {
            DialogueManager.CheckAndShowDialogue(SID.CityController, MainControl.NowCanvas);
        }
        // Clears the City report marker whichever branch ran above.
        PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.City, false);

        yield break;
    }

    public void GoTimeLine()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.TimelineController, null));
    }

    public void GoOffice()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.OfficeController, null));
    }

    public void GoMarket()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MarketController, new object[] { SID.CityController }));
    }

    public void GoTechnology()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.TechnologyController, null));
    }

    public void GoCitadel()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CitadelController, new object[] { SID.CityController }));
    }

    public void GoDiplomacy()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.DiplomacyController, new object[] { SID.CityController }));
    }

    public void GoDrawCard()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CardPackController, new object[] { SID.CityController }));
    }

    public void GoPalaceMenu()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.PalaceMenuController, new object[] { SID.CityController }));
    }

    public void GoAlliance()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.AllianceController, new object[] { SID.CityController }));
    }

    public void GoBaha()
    {
        // Opens the URL of the entry at index 1 of the configured social media list.
        Application.OpenURL(PBSettingsV3.ServerList.SocialMedia[1].Url);
    }


    public void OpenLoginReward()
    {
        // Marks the pending login-reward page as FINISH before anything is shown. If reward data
        // is already loaded, the panel opens at once; otherwise IntoLoginReward fetches the data
        // first. Show receives true when a reward is present. The update icon is hidden right away
        // in both cases.
        PBDatas.LoginRewardData._waitingForShowFlag = LoginRewardPageType.FINISH;
        if (PBDatas.LoginRewardData.UpdateFlag)
        {
            LoginRewardPanel.Show(!(PBDatas.LoginRewardData.GetReward == null));
        }
        else
        {
            StartCoroutine(IntoLoginReward());
        }

        LoginBuildingInfo.UpdateIcon.SetActive(false);
    }

    public void CheckResouceBag()
    {
        ResourceBag.addObject();
    }

    public void OpenBuff()
    {
        MapBuffState.addObject();
    }

    public void OpenRes()
    {
        // afterReceieveRes is passed as the completion callback.
        MapResources.addObject(MapData.ResData, afterReceieveRes);
    }

    public void OpenMail()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MailController, null));
    }

    private IEnumerator IntoLoginReward()
    {
        // Waits for the fetch coroutine to finish before opening the panel.
        yield return CoroutineV2.StartCoroutine(LoginRewardPanel.GetLoginRewardInfo());
        LoginRewardPanel.Show(!(PBDatas.LoginRewardData.GetReward == null));
    }

    private void afterReceieveRes()
    {
        // Sets entry g of the map resource data to false and turns the alert off.
        MapData.ResData["g"] = false;
        updateResBtn(false);
    }

    private void updateResBtn(bool status)
    {
        resFlag = status;
        ResAlert.SetActive(status);
    }

    private MapUIData MapData
    {
        get
        {
            // Looks the map UIData up on every access. The cast expects that entry to be a
            // MapUIData.
            return (MapUIData)UIDatas.UI(SID.MapController);
        }
    }

    public override void EndStage()
    {
        // Removes the callback added in SetAdsDisplay, so the ads cooldown event no longer reaches
        // this ended stage.
        PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.ADS_COOLCOUNT_OVER, AdsDisplayStaus);
    }
}
