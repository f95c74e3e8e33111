// Stands in for the device's local notifications: nothing reaches a device, each scheduled
// notification is kept in Notifications and logged.
using System.Collections.Generic;
using System.Collections.ObjectModel;

public static class LocalNotificationManager
{
    public class LocalNotification
    {
        public string Title;
        public string Content;
        public int Seconds;
    }

    private static List<LocalNotification> _notifications = new List<LocalNotification>();

    /// <summary>
    /// Scheduled notifications, oldest first.
    /// </summary>
    public static ReadOnlyCollection<LocalNotification> Notifications
    {
        get { return _notifications.AsReadOnly(); }
    }

    /// <summary>
    /// Cancels the notifications scheduled before, as the game does on start and on the main menu.
    /// </summary>
    public static void Init()
    {
        _notifications.Clear();
    }

    /// <summary>
    /// Schedules a notification seconds from now.
    /// </summary>
    public static void ScheduleLocalNotification(string title, string content, int seconds)
    {
        _notifications.Add(new LocalNotification { Title = title, Content = content, Seconds = seconds });
        DebugEx.Log("LocalNotification [", seconds, "s] ", title, " : ", content);
    }
}
