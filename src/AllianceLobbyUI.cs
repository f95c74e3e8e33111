/*
 * Builds the lobby screen of the player's own alliance. addObject loads the prefab from Resources,
 * parents it and calls init, which fills the header from AllianceConfig.ThisUIData.UserDta, shows
 * the settings button by the position's SettingAuth and builds the title bar with a return action
 * and guide pointer. Most navigation buttons set InAllianceType and call
 * AllianceController.UpdateStage, while members and settings open panels on the current canvas.
 * The shrine button either enters the shrine at once or shows a countdown message whose text a
 * timer refreshes each second, switching to the shrine when it completes.
 */
using System;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using Common.Settings;
using Engine.Message;
using HeavyDutyInspector;
using Random = System.Random;
using UnityEngine;
using UnityEngine.UI;
using Engine.Datas;

public class AllianceLobbyUI : MonoBehaviour
{
    [Comment("聯盟名稱", CommentType.Info)] public Text NameTxt;
    [Comment("聯盟人數", CommentType.Info)] public Text MemberNumTxt;
    [Comment("徽章圖", CommentType.Info)] public RawImage BadgeImg;
    [Comment("公怖欄文字", CommentType.Info)] public Text BoardTxt;
    [Comment("聯盟類型", CommentType.Info)] public Text AddTypeText;
    [Comment("戰力要求", CommentType.Info)] public Text LimitText;
    [Comment("設定按鈕", CommentType.Info)] public GameObject SettingsBtn;
    [Comment("新聊天訊息提示", CommentType.Info)] public GameObject NewChatHintObj;
    
    /// <summary>
    /// Set together in OnClickShrine and shared by the update, finish and clear handlers below.
    /// </summary>
    ITimer _shrineTimer;
    MessageNormal _msg;

    #region Element

    public static GameObject addObject(GameObject parent)
    {
        var prefabObj = Resources.Load("Alliance/Prefab/AllianceLobbyUI", typeof(GameObject)) as GameObject;
        // A missing prefab returns null and creates nothing.
        if (prefabObj == null) return null;
        var go = parent.ExAddChild(prefabObj);
        go.transform.GetComponent<AllianceLobbyUI>().init();

        return go;
    }

    void init()
    {
        NameTxt.text = UserData.AllianceData.Info.Name;
        MemberNumTxt.text = PBSettingsV3.League.String[258].Msg.ExCombineString(UserData.AllianceData.Info.MemberNum, AllianceConfig.LimitNumStr);
        BadgeImg.ExSetTexture(AllianceConfig.BadgePath(UserData.AllianceData.Info.Badge));
        BoardTxt.text = UserData.AllianceData.RecruitBoard;
        // AddWay is an offset from string 260: an AddWay of 1 picks string 261, which is inserted
        // into the template at 260.
        AddTypeText.text = PBSettingsV3.League.String[260].Msg.ExCombineString(PBSettingsV3.League.String[260 + (int)UserData.AllianceData.AddWay].Msg);
        // A zero FnNum shows string 256 in place of the number.
        LimitText.text = PBSettingsV3.League.String[266].Msg.ExCombineString(UserData.AllianceData.Info.FnNum != 0 ? UserData.AllianceData.Info.FnNum.ToString() : PBSettingsV3.League.String[256].Msg);
        // The position, cast to int, indexes the League settings to decide whether the settings
        // button appears.
        SettingsBtn.SetActive(PBSettingsV3.League[(int)UserData.Position].SettingAuth);

        // Passed to the title bar as its guide pointer: ALLIANCE main page, Alliance sub page,
        // entry 1.
        var goodData = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.ALLIANCE, GuideBook.SubPageType.Alliance, 1);
        GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.Alliance);

        UITitle.CreateTitle(gameObject, PBSettingsV3.League.String[102].Msg, OnReturn, goodData);
        UpdateNewChatMessageHint();
    }

    /// <summary>
    /// Polls every frame but only ever switches the hint on; hiding it needs a separate call to
    /// UpdateNewChatMessageHint.
    /// </summary>
    void Update()
    {
        //有狀態還沒提示
        if (AllianceConfig.ThisUIData.ChatData.NewMessageHint && !NewChatHintObj.activeSelf)
        {
            UpdateNewChatMessageHint();
        }
    }

    public void UpdateNewChatMessageHint()
    {
        NewChatHintObj.SetActive(AllianceConfig.ThisUIData.ChatData.NewMessageHint);
    }

    /// <summary>
    /// Builds a new delegate on each read; init hands it to the title bar as the return action.
    /// </summary>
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

    public AllianceUserData UserData
    {
        get
        {
            return AllianceConfig.ThisUIData.UserDta;
        }
    }

    #endregion
    #region 聖殿資訊

    /// <summary>
    /// The message's Yes callback only removes the timer; _msg stays assigned.
    /// </summary>
    void CloseShrineMessage(object[] obj)
    {
        clearShriineTimer();
    }

    string GetShrineStr
    {
        get
        {
            // Fixed[101] fills the first slot of template 301 and the formatted ShrineOpenTime the
            // second.
            var goTime = PBSettingsV3.League.Fixed[101].Value.ToString();
            return PBSettingsV3.League.String[301].Msg.ExCombineString(goTime, UserData.ShrineOpenTime.ExFormatTime());
        }
    }
    void updateShrineCount(float obj)
    {
        // Runs each second and recomputes the text from ShrineOpenTime, so it relies on _msg set
        // by OnClickShrine.
        _msg.Content.text = GetShrineStr;
    }

    /// <summary>
    /// The default argument lets this serve both as the timer's completion handler and as a direct
    /// call.
    /// </summary>
    void finishShrineCount(float obj = 0)
    {
        clearShriineTimer();
        // _msg is null when the created message was not a MessageNormal.
        if (_msg != null)
        {
            _msg.Clear();
        }
        ChangeUI(InUIType.SHRINE);
    }

    void clearShriineTimer()
    {
        // No timer exists until OnClickShrine has started one; both handlers are detached before
        // the timer is removed.
        if (_shrineTimer != null)
        {
            _shrineTimer.RemoveEvent(updateShrineCount);
            _shrineTimer.RemoveEvent(finishShrineCount);
            _shrineTimer.Remove();
        }
    }

    #endregion

    /// <summary>
    /// 按鈕 - 設定
    /// </summary>
    public void OnSettings()
    {
        AllianceSettingUI.addObject(MainControl.NowCanvas);
    }

    #region 導航按鈕事件

    /// <summary>
    /// 按鈕 - 聯盟排名
    /// </summary>
    public void OnClickRank()
    {
        ChangeUI(InUIType.RANK);
    }

    /// <summary>
    /// 按鈕 - 聯盟戰役
    /// </summary>
    public void OnClickBattle()
    {
        ChangeUI(InUIType.BATTLE);
    }

    /// <summary>
    /// 按鈕 - 聯盟聊天刷
    /// </summary>
    public void OnClickChat()
    {
        ChangeUI(InUIType.CHAT);
    }

    /// <summary>
    ///按鈕 - 聯盟成員
    /// </summary>
    public void OnClickMain()
    {
        AllianceMemberListUI.addObject(MainControl.NowCanvas);
    }

    /// <summary>
    /// 按鈕 - 點擊聖殿
    /// </summary>
    public void OnClickShrine()
    {
        //非奪取期間
        if (UserData.ShrineOpenTime < 0)
        {
            ChangeUI(InUIType.SHRINE);
            return;
        }

        _msg = MessageManager.AddMessage(gameObject, MessageNormalMethod.CreateYes(GetShrineStr, CloseShrineMessage)) as MessageNormal;      
        // Counts down from ShrineOpenTime; each second rewrites the message, and completion clears
        // it and enters the shrine.
        _shrineTimer = TimerEx.Countdown(UserData.ShrineOpenTime)
        .On1Second(updateShrineCount).OnCompleted(finishShrineCount).Start();
    }

    private void ChangeUI(InUIType type)
    {
        // The target type is stored on the shared UI data before AllianceController.UpdateStage
        // runs.
        AllianceConfig.ThisUIData.InAllianceType = type;
        AllianceController.UpdateStage();
    }

    #endregion
}
