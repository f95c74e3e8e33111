// Stand-in for Unity Ads (UnityEngine.Advertisements), a plain stand-in: there is no ad network here,
// so no placement is ever ready and a show request ends as failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Nothing to connect to.
        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady(string placementId)
        {
            return false;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(ShowResult.Failed);
            }
        }
    }
}
