/*
 * Runs the pre-battle stage, where the player picks a helping friend, checks the team and starts
 * the battle. All state lives in the shared BattleReadyUIData stored under
 * SID.BattleReadyController, so the static helpers and the stage instance read and write the same
 * object. ShowUI rebuilds Container from NowUIType. The click callbacks either change NowUIType
 * and call ShowUI again, or reset the data and go back to the main menu. While a battle type is
 * selected, a BATTLE_COUNT_OVER callback is registered that aborts to the main menu. OnDisable
 * removes that callback and stops this stage's coroutines.
 */
using UnityEngine;
using System.Collections;
using System;
using Common.Settings;
using PBDatas = Common.Data.PBDatas;
using static Common.Data.PBDatas;
using Battle.View;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;

public class BattleReadyController : BaseUIStage
{
    [HeavyDutyInspector.Comment("容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject Container;

    /// <summary>
    /// CheckTimeBattle reports true only for the types in this list, found by a linear scan.
    /// </summary>
    List<BattleType> TimeBattleType = new List<BattleType>() { BattleType.PVP_CROSS, BattleType.PVP_ROB };
    public override SID NowSID { get { return SID.BattleReadyController; } }
    public override void AwakeStage()
    {
        // Without a server connection, AwakeStage builds no UI.
        if (Engine.Net.NetManager.IsConnectToServer())
        {
            ShowUI();
        }
    }

    //顯示UI---------------------------------------------------------
    void ShowUI()
    {
        // Clearing first keeps one panel in the container per call, since ShowUI runs again on
        // every step change.
        Container.ExRemoveAllChildren();
        switch (ThisUIData.NowUIType)
        {
            case BattleReadyUIType.Friend:
                BattleReadyFriendHelpChoice.addObject(Container,
                        new Action<FriendData>(OnClickFriend),
                        new Action(OnReturn));
                break;
            case BattleReadyUIType.TeamCheck:
            // NoFriend falls through to the team check, which then gets whatever FriendDatas
            // currently holds.
            case BattleReadyUIType.NoFriend:
                BattleReadyTeamCheck.addObject(Container, ThisUIData.FriendDatas, new Action(OnReturn), new Action(OnClickBattle));
                break;
        }

        if (ThisUIData.SelectData.Type != BattleType.NONE)
        {
            // The existence check keeps repeated ShowUI calls from registering the same callback
            // more than once.
            if (!UserData.UserEvent.CheckCallBackIsExist(UpdateUserData.Event.UpdateUserDataType.BATTLE_COUNT_OVER))
            {
                UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.BATTLE_COUNT_OVER, StopBattleAndBack);
            }
        }
    }

    private bool CheckTimeBattle(BattleType type)
    {
        foreach (BattleType value in TimeBattleType)
        {
            if (type == value)
            {
                return true;
            }
        }

        return false;
    }

    private void StopBattleAndBack(object[] obj)
    {
        // Sets the same UpdateFlag.Tag that OnClickBattle sets, so both ways of leaving this
        // screen mark the selection data.
        ThisUIData.SelectData.UpdateFlag.Tag = true;
        //次數已經達到，暫停戰鬥並回到上一個畫面
        CommonMessage.createOkUI(PBSettingsV3.String[1772].Msg);

        ThisUIData.ResetType();
        CoroutineV2.Single(MainMenuController.ShowTheme(SID.MainController)).Start(this);
    }

    //ClickAction---------------------------------------------------------
    void OnClickFriend(FriendData friend)
    {
        // The chosen friend is stored in the UI data and in the battle selection, and the screen
        // is then redrawn as the team check.
        ThisUIData.NowUIType = BattleReadyUIType.TeamCheck;
        ThisUIData.FriendDatas = friend;
        ThisUIData.SelectData.Friend = friend;
        ShowUI();
    }

    public void OnClickBattle()
    {
        ThisUIData.SelectData.UpdateFlag.Tag = true;
        // ClickAction is a one-shot hook. It is cleared after it runs, so a second battle click
        // does not run it again.
        if (ThisUIData.SelectData.ClickAction != null)
        {
            ThisUIData.SelectData.ClickAction();
            ThisUIData.SelectData.ClickAction = null;
        }
        //第三場戰鬥
        if (PBDatas.UserData.TutorialId == TutorialStep.BATTLE_3 || PBDatas.UserData.TutorialId== TutorialStep.MAP)
        {
            ThisUIData.SelectData.Type = BattleType.TEACH_3;
            CoroutineV2.StartCoroutine(BVController.GetPVEBattleData(ThisUIData.SelectData));
            return;
        }
        switch (ThisUIData.SelectData.Type)
        {
            case BattleType.PVE:
                CoroutineV2.StartCoroutine(BVController.GetPVEBattleData(ThisUIData.SelectData));
                break;
            case BattleType.PVP_CROSS:
                CoroutineV2.StartCoroutine(BVController.GetPVPCrossBattleData(ThisUIData.SelectData));
                // The cross timer is cleared right after the request coroutine starts, not after
                // the coroutine finishes.
                CrossController.ThisUIData.ClearTimer();
                break;
            case BattleType.PVP_ROB:
                DebugEx.LogError("新戰鬥還未實作掠奪");
                break;
            case BattleType.PVP_CITADEL:
                CoroutineV2.StartCoroutine(BVController.GetPVPCitadelBattleData(ThisUIData.SelectData));
                break;
        }
    }

    object[] GetBattleData
    {
        get
        {
            object[] objects = new object[1];
            objects[0] = ThisUIData.SelectData;
            return objects;
        }
    }

    void OnReturn()
    {
        // From Friend or NoFriend, return resets the data and leaves for the main menu. From
        // TeamCheck it steps back to the friend choice.
        if (ThisUIData.NowUIType == BattleReadyUIType.Friend ||
            ThisUIData.NowUIType == BattleReadyUIType.NoFriend)
        {
            ThisUIData.ResetType();
            CoroutineV2.Single(MainMenuController.ShowTheme(SID.MainController)).Start(this);
        }
        else
        {
            ThisUIData.NowUIType = BattleReadyUIType.Friend;
            ShowUI();
        }
    }

    void OnDisable()
    {
        CoroutineV2.StopCoroutinesBy(this);
        // Removal uses the same existence check as when the callback is added.
        if (UserData.UserEvent.CheckCallBackIsExist(UpdateUserData.Event.UpdateUserDataType.BATTLE_COUNT_OVER))
            UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.BATTLE_COUNT_OVER, StopBattleAndBack);
    }

    /// <summary>
    /// An explicit cast, so it throws InvalidCastException if the stage's UIData is not a
    /// BattleReadyUIData.
    /// </summary>
    BattleReadyUIData ThisUIData
    {
        get
        {
            return (BattleReadyUIData)UIData;
        }
    }

    #region 接口
    public override System.Collections.IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // ShowStage does nothing. The UI is built in AwakeStage.
        yield break;
    }

    public override void EndStage()
    {
    }

    //戰鬥參數
    public static BattleSelectData SelectData
    {
        // Reads the same shared selection data that the instance uses, so other screens can see
        // the chosen battle.
        get
        {
            return ((BattleReadyUIData)PBDatas.UIDatas.UI(SID.BattleReadyController)).SelectData;
        }
    }

    /// <summary>
    /// 開啟戰鬥選擇畫面
    /// </summary>
    /// <param name="fromsid">回上一頁</param>
    /// <param name="selectData">設定戰鬥資料，透過回傳參數設定</param>
    /// <param name="uiType">開啟戰鬥前畫面針對PVE</param>
    public static void OpenBattleReadyUI(SID fromsid, BattleSelectData selectData, BattleReadyUIType uiType = BattleReadyUIType.Friend)
    {
        // Stores the return target and the selection and sets the starting step, then asks the
        // main menu to show this stage with fromsid as the previous page.
        BattleReadyUIData uiData = (BattleReadyUIData)PBDatas.UIDatas.UI(SID.BattleReadyController);
        uiData.SetFromAndSelectData(fromsid, selectData);
        uiData.NowUIType = uiType;
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.BattleReadyController, fromsid));
    }

    /// <summary>
    /// 檢查戰鬥系統是否開放
    /// </summary>
    /// <param name="sid">回上一頁參數，藉以判斷是否是此系統發起的戰鬥請求</param>
    /// <returns></returns>
    public static bool CheckBattlePermission(SID sid = SID.NONE)
    {
        // A cross or rob battle in its FIGHTING step blocks any new battle unless the request
        // comes from that system's own controller. For example, sid CrossController passes while
        // cross is fighting, but is still blocked if rob is fighting.
        if ((CrossController.ThisUIData.Step == CrossStep.FIGHTING && (sid != SID.CrossController)) ||
            (RobController.ThisUIData.Step == RobStep.FIGHTING && (sid != SID.RobController)))
        {
            CommonMessage.createOkUI(PBSettingsV3.String[16009].Msg);
            return false;
        }

        // Citadel battles skip the card-slot check. Other battles are refused only when the card
        // count is greater than MaxCardSlot, so an equal count is still allowed.
        if (sid != SID.CitadelController && PBDatas.PlayerData.GetPlayerNum > PBDatas.UserData.MaxCardSlot)
        {
            CommonMessage.NotEnoughPacketSpaceToBattle();
            return false;
        }

        return true;
    }
    #endregion
}
