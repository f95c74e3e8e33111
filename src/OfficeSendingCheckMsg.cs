/*
 * A dispatch confirm popup that shows the five members of a chosen team and runs caller callbacks
 * on enter or cancel. Create instantiates the prefab under a parent, and Init selects the tab and
 * team stored in TurntableData.ChoseSendingTeamNum of the office UI data. Switching tabs writes
 * the new team index back to that field. Both buttons destroy the popup after running their
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using System;
using Cyrevio.UI;
using Assets.Common.Scripts.Datas.UIData;

/// <summary>
/// 派遣提示訊息
/// </summary>
public class OfficeSendingCheckMsg : MonoBehaviour {
    [HeavyDutyInspector.Comment("Title\n", HeavyDutyInspector.CommentType.Info)]
    public Text UITitle;
    [HeavyDutyInspector.Comment("Message\n", HeavyDutyInspector.CommentType.Info)]
    public Text UIMsg;
    [HeavyDutyInspector.Comment("編組切換 TabButton\n", HeavyDutyInspector.CommentType.Info)]
    public TabButton[] TabButtons;
    [HeavyDutyInspector.Comment("編組的五個角色Item \n", HeavyDutyInspector.CommentType.Info)]
    public OfficeSendingItem[] SendingItemList;

    private System.Action _enterCallback;
    private System.Action _cancelCallback;

    public static void Create(GameObject parent, System.Action enterCallback, System.Action cancelCallback) {
        GameObject obj = Resources.Load("Office/Prefab/OfficeSendingCheckMsg", typeof(GameObject)) as GameObject;
        OfficeSendingCheckMsg msg = parent.ExAddChild(obj).GetComponent<OfficeSendingCheckMsg>();
        msg.Init(enterCallback, cancelCallback);
    }

    private void Init(System.Action enterCallback, System.Action cancelCallback) {
        Array.ForEach<TabButton>(this.TabButtons, (TabButton c) => c.IsOnWithoutDispatchEvent = false);
        // ChoseSendingTeamNum is used as a zero-based index into both TabButtons and AllTeamData,
        // so it must be in range for both.
        this.TabButtons[Datas.TurntableData.ChoseSendingTeamNum].IsOnWithoutDispatchEvent = true;
        UpdateByTeam(Datas.TurntableData.ChoseSendingTeamNum);

        // The callbacks are stored after the UI is filled. Either may be null, and OnEnter and
        // OnCancel check for that.
        _enterCallback = enterCallback;
        _cancelCallback = cancelCallback;
    }

    //傳入編組序號
    private void UpdateByTeam(int teamIndex) {
        Datas.TurntableData.ChoseSendingTeamNum = teamIndex;
        UIMsg.text = Common.Settings.PBSettingsV3.OfficePoint.StringOfficePoint[252].Msg;

        PlayerTeamData team = Common.Data.PBDatas.PlayerData.AllTeamData[teamIndex];

        // Exactly five slots are read, so team.PlayerId and SendingItemList each need at least
        // five entries.
        for (int i = 0; i < 5; i++) {
            string pid = (string)team.PlayerId[i];
            SendingItemList[i].Show(Common.Data.PBDatas.PlayerData.GetPlayerByPlayerId(pid));
        }
    }

    //二次確認的跳過Toggle
    public void OnSkipConfirm(Toggle toggle) {
        Common.Data.PBDatas.LoginData.IsSkipOfficeSendingConfirm = toggle.isOn;
    }

    public void OnEnter() {
        if (_enterCallback != null) _enterCallback();
        Destroy(gameObject);
    }

    public void OnCancel() {
        // Cancelling clears the skip flag before invoking the callback, so the confirmation
        // appears again next time.
        Common.Data.PBDatas.LoginData.IsSkipOfficeSendingConfirm = false;
        if (_cancelCallback != null) _cancelCallback();
        Destroy(gameObject);
    }

    public void UpdateSendingCard() {
    }

    /// <summary>
    /// 編組切換
    /// </summary>
    /// <param name="btn"></param>
    public void TabSwitch(TabButton btn) {
        string name = btn.name.Replace("Button", string.Empty);
        // Tab names are one-based, so Button1 selects team 0. A name that is not "Button" followed
        // by digits makes int.Parse throw.
        int index = int.Parse(name);

        UpdateByTeam(index - 1);
    }

    private OfficeUIData Datas {
        get {
            // Looked up on every access, and the cast requires the OfficeController entry to be an
            // OfficeUIData.
            return (OfficeUIData)Common.Data.PBDatas.UIDatas.UI(SID.OfficeController);
        }
    }


}
