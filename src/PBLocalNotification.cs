/*
 * Schedules local notifications whenever the app pauses. Init gives the two notification toggles a
 * default of on and subscribes SetNotifications to the pause event. Each pause schedules a
 * full-stamina reminder, two daily hot-spring reminders and any building reminders. Every reminder
 * needs a positive countdown, and the first three also need their matching setting on. Each Init
 * call adds another subscription.
 */
using System;
using UnityEngine;
using static Common.Data.PBDatas;
using Common.Settings;
using Engine.TableV3;

public class PBLocalNotification {
    public PBLocalNotification() {
    }

    public static void Init() {
        // An empty stored value means no choice has been saved yet, so the toggle defaults to 1.
        if (PlayerPrefs.GetString(PlayerPrefsName.SpringOn) == string.Empty) {
            PlayerPrefs.SetString(PlayerPrefsName.SpringOn, (1).ToString());
        }

        if (PlayerPrefs.GetString(PlayerPrefsName.StaminaOn) == string.Empty) {
            PlayerPrefs.SetString(PlayerPrefsName.StaminaOn, (1).ToString());
        }
        ApplicationEx.OnAppPause += SetNotifications;
    }

    static void SetNotifications() {
        SetFullEnergyNotify();
        SetHotSpring12RewardNotify();
        SetHotSpring20RewardNotify();
        SetNotificationsFromBuildingInfo();
    }

    static void ScheduleLocalNotification(int titleid, int contentid, int sec) {
        // Scheduling is skipped until the string table is loaded, because the title and body are
        // looked up there.
        if (TableManager.ContainsTable("#string"))
            LocalNotificationManager.ScheduleLocalNotification(PBSettingsV3.String[titleid].Msg, PBSettingsV3.String[contentid].Msg, sec);
    }

    static void SetFullEnergyNotify() {
        if (!SettingPanel.StaminaOnStatus) {
            return;
        }
        int total = Mathf.Max(UserData.StaminaTotalDuration);
        if (total > 0) {
            ScheduleLocalNotification(4501, 4601, total);
        }
    }

    static void SetHotSpring12RewardNotify() {
        if (!SettingPanel.SpringOnStatus) {
            return;
        }
        SetHotSpringRewardNotify(4502, 4602, 12);
    }

    static void SetHotSpring20RewardNotify() {
        if (!SettingPanel.SpringOnStatus) {
            return;
        }
        SetHotSpringRewardNotify(4503, 4603, 20);
    }

    static void SetHotSpringRewardNotify(int titleId, int contentId, int hour) {
        DateTime now = DateTime.Now;
        DateTime resetTime = now;
        // Targets today's hour if it has not passed yet, otherwise that hour tomorrow. At 13:30
        // the 12 o'clock reminder is due in 22.5 hours and the 20 o'clock one in 6.5 hours.
        if (now.Hour < hour)
            resetTime = new DateTime(now.Year, now.Month, now.Day, hour, 0, 0);
        else
            resetTime = new DateTime(now.AddDays(1).Year, now.AddDays(1).Month, now.AddDays(1).Day, hour, 00, 00);
        double countDownTime = resetTime.Subtract(now).TotalSeconds;
        if (countDownTime > 0) {
            ScheduleLocalNotification(titleId, contentId, (int)countDownTime);
        }
    }

    /// <summary>
    /// 通知內容為:等級不足、兵不足無法派出，
    /// 資源不足無法升級、招募等，
    /// 防禦被破，沒兵被擄掠
    /// 以上狀態解除時提醒
    /// </summary>
    static void SetNotificationsFromBuildingInfo() {
        float now = Time.realtimeSinceStartup;
        if (AllBuildStatus.LocalNotificationInfos != null) {
            Json notify = AllBuildStatus.LocalNotificationInfos;
            for (int i = 0, imax = notify.Count; i < imax; ++i) {
                // Each entry is [0] due time on the realtimeSinceStartup clock, [1] title, [2]
                // body. The delay is rounded up to whole seconds: due at 100.2 with now at 95.0
                // gives 6.
                int countDownTime = Mathf.CeilToInt(notify[i][0].FloatValue - now);
                if (countDownTime > 0) {
                    string title = notify[i][1].StringValue;
                    string content = notify[i][2].StringValue;
                    LocalNotificationManager.ScheduleLocalNotification(title, content, countDownTime);
                }
            }
        }
    }
}
