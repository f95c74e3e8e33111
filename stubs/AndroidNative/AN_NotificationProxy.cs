// Stand-in for the Android Native plug-in's notification bridge (AN_NotificationProxy): a toast is written
// to the log, since there is no device screen.
using UnityEngine;

public static class AN_NotificationProxy
{
    public static void ShowToastNotification(string text, int duration)
    {
        Debug.Log("Toast: " + text);
    }
}
