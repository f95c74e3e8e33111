/*
 * Shows a countdown text and an icon while UserData.Internal is below UserData.InternalMax, and
 * refreshes them whenever the INTERNAL_EXTRA_TIME user event fires. The callback is registered in
 * OnEnable and removed in OnDisable, but only while connected to the server, so enabling while
 * offline leaves the display unchanged.
 */
using static Common.Data.PBDatas;
using Engine.Net;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 官廳時間顯示. 類似性質 ,體力時間,ActionPowerTime
/// </summary>
public class OfficeTime : MonoBehaviour {
    [HeavyDutyInspector.Comment("資源倒數時間 ", HeavyDutyInspector.CommentType.Info)]
    public Text ResouceTime;

    [HeavyDutyInspector.Comment("資源Icon ", HeavyDutyInspector.CommentType.Info)]
    public GameObject ResouceIcon;


    void OnEnable() {
        if (NetManager.IsConnectToServer() == true) {
            UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.INTERNAL_EXTRA_TIME, OnUpdateInternalTime);
            // Called once directly so the display is correct right away, not only after the next
            // event.
            OnUpdateInternalTime();
        }
    }

    void OnUpdateInternalTime(object[] param = null) {
        ResouceTime.text = TipStr;
        // 更新資源Icon
        ResouceIcon.SetActive((UserData.Internal < UserData.InternalMax));
    }

    string TipStr {
        get {
            // At or above the cap there is nothing to count down, so the text is blank and the
            // icon is hidden.
            if (UserData.Internal >= UserData.InternalMax)
                return string.Empty;

            int worktiredSeconds = UserData.InternalDuration;
            return worktiredSeconds.ExFormatTimeMMSS();
        }
    }

    void OnDisable() {
        if (NetManager.IsConnectToServer() == true) {
            UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.INTERNAL_EXTRA_TIME, OnUpdateInternalTime);
        }
    }
}
