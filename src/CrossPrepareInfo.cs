/*
 * Shows the opponent found for a cross battle. On enable it blanks the texts and switches to the
 * INFO panel; when TargetInfo is flagged for update, it fetches the target before AfterGetTarget
 * fills in rank, score and name. If Display is set, an entry motion plays first. Then the portrait
 * loads and a countdown of Fixed[2430] starts, and its end switches to the DEFENSE panel and
 * builds the defense lineup. All target data lives in CrossUIData.CrossTarget, read through
 * UIDatas, so it outlives this component.
 */
using Common.Settings;
using Common.Players;
using Common.Data;
using static Common.Data.PBDatas;
using Engine;
using Engine.Net;
using Engine.Utility;
using Assets.Common.Scripts.Datas.UIData;

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrossPrepareInfo : MonoBehaviour
{
    [HeavyDutyInspector.Comment("對手位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject PlayerPos;
    [HeavyDutyInspector.Comment("對手大圖顯示", HeavyDutyInspector.CommentType.Info)]
    public RawImage PlayerBigImg;

    [HeavyDutyInspector.Comment("介面文字狀態", HeavyDutyInspector.CommentType.Info)]
    public Text UITxt;

    [HeavyDutyInspector.Comment("階級分區名", HeavyDutyInspector.CommentType.Info)]
    public Text LadderAreaTxt;
    [HeavyDutyInspector.Comment("玩家排名", HeavyDutyInspector.CommentType.Info)]
    public Text UserRankTxt;
    [HeavyDutyInspector.Comment("玩家積分", HeavyDutyInspector.CommentType.Info)]
    public Text UserScoreTxt;
    [HeavyDutyInspector.Comment("玩家名字", HeavyDutyInspector.CommentType.Info)]
    public Text UserName;

    [HeavyDutyInspector.Comment("UI實體", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] UIObj;

    [HeavyDutyInspector.Comment("防禦陣容位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject DefensObj;

    /// <summary>
    /// Current panel; its integer value indexes UIObj.
    /// </summary>
    private UIType _uiType;

    /// <summary>
    /// Countdown that moves the screen to the defense panel; it is cleared before a new one starts
    /// and on disable.
    /// </summary>
    private ITimer _refreshTimer;


    public static GameObject addObject(GameObject parent)
    {
        GameObject prefab = Resources.Load("Cross/Prefab/CrossPrepareInfo", typeof(GameObject)) as GameObject;
        GameObject NewObj = GameObjectExtension.ExAddChild(parent, prefab);

        return NewObj;
    }

    private void OnEnable()
    {
        if (!NetManager.IsConnectToServer())
            return;

        // 頭頂活動
        UITitle.CreateTitle(this.gameObject, PBSettingsV3.Cross.String[19].Msg, OnReturn);

        TxtReset();

        UITypeMode = UIType.INFO;
        PlayerPos.SetActive(false);

        // 先更新目標資訊
        if (TargetInfo.Update)
            CoroutineV2.Single(CrossController.GetCrossBattleTarget(true, AfterGetTarget)).Start(this);
        else
            AfterGetTarget();
    }

    private UIType UITypeMode
    {
        get { return _uiType; }
        // Hides every panel and shows UIObj[(int)value], so UIObj must follow the order of UIType:
        // INFO at 0, DEFENSE at 1. String[34] is shown for INFO and String[35] for any other mode.
        set
        {
            _uiType = value;
            ArrayExtension.ForEach(UIObj, x => x.SetActive(false));
            int txtIdx = _uiType == UIType.INFO ? 34 : 35;
            UITxt.text = PBSettingsV3.Cross.String[txtIdx].Msg;
            UIObj[(int)_uiType].SetActive(true);
        }
    }


    /// <summary>
    /// Also called by finishCount with 1, which is DEFENSE. The timer is cleared first so the
    /// countdown cannot switch panels later, and the lineup is only built when TargetInfo has none
    /// cached.
    /// </summary>
    public void SetType(int type)
    {
        clearTimer();
        UITypeMode = (UIType)type;
        if (TargetInfo.DefenseContainer == null)
            UpdateDefenseInfo();
    }
    private void AfterGetTarget()
    {
        UserBasicInfo();

        // 因為要做角色演出進場的表演 所以這邊加入了這個判斷
        if (TargetInfo.Display)
        {
            // Display marks an entry motion still to play; AfterPlayerMotion clears it so the
            // motion runs once for the target.
            CrossTargetMotion.addObject(TargetInfo.UserInfo, AfterPlayerMotion);
        }
        else
        {
            updatePlayerInfo();
        }

    }
    //更新防守陣容
    private void UpdateDefenseInfo()
    {
        // Old lineup children are removed before the new container is stored as the cache that
        // SetType checks.
        DefensObj.ExRemoveAllChildren();
        TargetInfo.DefenseContainer = TeamDefenseInfo.addObject(DefensObj, TargetInfo.CrossDefenseInfo);
    }

    private void AfterPlayerMotion()
    {
        updatePlayerInfo();
        CrossReciprocal.addObject(PBSettingsV3.Cross.String[54].Msg);
        TargetInfo.Display = false;
    }

    private void TxtReset()
    {
        LadderAreaTxt.text = "-";
        UserRankTxt.text = "-";
        UserScoreTxt.text = "-";
        UserName.text = "-";
    }

    private void UserBasicInfo()
    {
        // 更新Ui的資訊
        CrossInfoData userInfo = TargetInfo.UserInfo;

        LadderAreaTxt.text = PBSettingsV3.Cross[userInfo.Ladder].AreaLadderName;

        // Rank 0 shows the unranked text String[53]; any other rank is formatted with commas into
        // String[36].
        string rankTxt =  userInfo.Rank == 0 ? 
            PBSettingsV3.Cross.String[53].Msg: 
            PBSettingsV3.Cross.String[36].Msg.ExCombineString(userInfo.Rank.ExFormatNumberWithComma());
        UserRankTxt.text = rankTxt;

        UserScoreTxt.text = userInfo.Point.ExFormatNumberWithComma();
        UserName.text = userInfo.UserName;
    }

    /// <summary>
    /// 更新頭像、名字圖片
    /// </summary>
    private void updatePlayerInfo()
    {
        CrossInfoData userInfo = TargetInfo.UserInfo;
        PlayerBase playerBase = new PlayerBase(userInfo.HeadId);
        playerBase.AddCardImage(PlayerImageSize.Big, PlayerBigImg);

        PlayerPos.SetActive(true);
        setCountToCitdleUI();
    }


    private void finishCount(float obj = 0)
    {
        clearTimer();
        SetType(1);
    }

    private void clearTimer()
    {
        if (_refreshTimer != null)
        {
            _refreshTimer.RemoveEvent(finishCount);
            _refreshTimer.Remove();
        }
    }

    private void setCountToCitdleUI()
    {
        // Any running countdown is removed first so only one can fire finishCount.
        clearTimer();

        float showTime = PBSettingsV3.Fixed[2430].Value;

        _refreshTimer = TimerEx.Countdown(showTime)
            .OnCompleted(finishCount)
            .Start();
    }

    private CrossTargetInfo TargetInfo
    {
        get
        {
            return ThisUIData.CrossTarget;
        }
    }

    private CrossUIData ThisUIData
    {
        get
        {
            return (CrossUIData)UIDatas.UI(SID.CrossController);
        }
    }

    private void OnDisable()
    {
        // Stops the countdown and any target request so neither acts after the screen is hidden.
        clearTimer();
        CoroutineV2.StopCoroutinesBy(this);
    }


    public void OnGoBattle()
    {
        CrossController.GotoPreBattle();
    }

    public Action OnReturn
    {
        get
        {
            return delegate ()
            {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController));
            };
        }
    }

    public void OnClickToCitadel()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.EditController, new object[] { SID.CrossController }));
    }


    /// <summary>
    /// 介面狀態分類，目前有二，將UIType傳進UITypeMode
    /// </summary>
    private enum UIType
    {
        INFO,
        DEFENSE
    }

}
