/*
 * Base for foothold battle panels that adds a timed activity banner on top of FootholdUIBase.
 * AfterInit builds the battle data, subscribes to stamina updates, and starts the activity timer
 * when an activity is present. It then calls updateUIInfo, the hook subclasses use to redraw.
 * Timer ticks update the countdown, and completion clears the activity so activityType falls back
 * to Nil. OnDisable detaches the timer events, the activity listener and the stamina callback
 * added here.
 */
using Engine.Net;
using HeavyDutyInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FootholdBattleUIBase : FootholdUIBase
{
    [Comment("活動倒數介面", CommentType.Info)]
    public GameObject ActivityObj;

    [Comment("活動類型文字", CommentType.Info)]
    public Text ActivityTxt;

    [Comment("活動倒數文字", CommentType.Info)]
    public Text TimeTxt;

    protected ITimer _timer;
    protected Assets.Common.Scripts.Datas.UIData.FootholdBattleData _battleData;

    protected override bool CheckUpdate
    {
        get { return false; }
    }

    protected override void AfterInit()
    {
        _battleData = new Assets.Common.Scripts.Datas.UIData.FootholdBattleData(_info.Data, _info.JigsawId);
        Common.Data.PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, OnUpdateStamina);
        setActivityTime();
        updateUIInfo();
    }

    private void OnUpdateStamina(params object[] obj)
    {
        updateUIInfo();
    }

    protected virtual void updateUIInfo()
    { }

    protected void setActivityTime()
    {
        FhActivityData activityData = _info.ActivityData;

        if (activityData.Data != null)
        {
            _timer = activityData.ActivityTimer
                .On1Second(ShowActivityTimer)
                .OnCompleted(ActivityTimeOut);

            // Listens for activity updates only when an activity exists at init time.
            AllBuildStatus.BattleActivityUpdateInfo.AddListener(this, listernerUpdate);
        }
    }

    private void listernerUpdate(Json obj)
    {
        if (obj == null) return;
        // 如果收到活動的更新 要求輸入requestjigsaw的資訊
        foreach (KeyValuePair<string, Json> kvp in obj)
        {
            // The payload is a collection of jigsaw ids; a match with this panel's id triggers one
            // request, and the loop stops at the first match.
            if ((int)kvp.Value == _info.JigsawId)
            {
                SendRequestToServer();
                break;
            }
        }
    }

    protected FhActiveBattleType activityType
    {
        get
        {
            if (_info.ActivityData.Data != null)
            {
                // The activity data's integer value is cast straight to FhActiveBattleType.
                return (FhActiveBattleType)_info.ActivityData.Data.IntValue;
            }
            return FhActiveBattleType.Nil;
        }
    }

    private void ShowActivityTimer(float time)
    {
        int timesecond = System.Convert.ToInt32(time);
        // A tick at zero seconds leaves the banner untouched.
        if (timesecond != 0)
        {
            // The type label is set only on the first visible tick, when the banner is turned on.
            if (!ActivityObj.activeSelf)
            {
                ActivityObj.SetActive(true);
                Json data = _info.ActivityData.Data;
                // The activity type value is an offset into the string table, counted from entry
                // 1670.
                ActivityTxt.text = Common.Settings.PBSettingsV3.String[1670 + data.IntValue].Msg;
            }
            TimeTxt.text = Common.Settings.PBSettingsV3.String[1684].Msg.ExCombineString(timesecond.ExFormatTime());
        }
    }

    private void ActivityTimeOut(float time)
    {
        if (ActivityObj != null)
        {
            // Clearing Data makes activityType return Nil, so the following updateUIInfo redraws
            // without the activity.
            _info.ActivityData.Data = null;
            ActivityObj.SetActive(false);
            updateUIInfo();
        }
    }

    protected BattleSelectData SelectData
    {
        get
        {
            return _battleData.SelectData;
        }
    }

    protected void OnClickStage(int index)
    {
        // Closes this panel before moving to the pre-battle screen with the chosen stage index.
        if (BattleReadyController.CheckBattlePermission(SID.NONE))
        {
            OnClose();
            JigsawController.GotoPreBattle(SelectData, _info, index);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    private void OnDisable()
    {
        // When offline, the temporary jigsaw data is kept; listeners and timer events are still removed.
        if (_timer != null)
        {
            _timer.RemoveEvent(ShowActivityTimer);
            _timer.RemoveEvent(ActivityTimeOut);
        }

        AllBuildStatus.BattleActivityUpdateInfo.RemoveListener(this, listernerUpdate);

        if (NetManager.IsConnectToServer())
            GetJigsawUIData.ClearTempData();
        // Checked first so that RemoveCallback runs only while a stamina callback is registered.
        if (Common.Data.PBDatas.UserData.UserEvent.CheckCallBackIsExist(UpdateUserData.Event.UpdateUserDataType.STAMINA))
         Common.Data.PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, OnUpdateStamina);
    }
}
