// Stand-in for the Google Analytics V4 plug-in's tracker component. There is no analytics service here:
// hits are taken and dropped.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string bundleVersion;

    public void DispatchHits()
    {
    }

    public void LogScreen(string title)
    {
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
    }

    public void Dispose()
    {
    }
}
