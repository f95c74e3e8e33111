// Stand-in for Unity Ads (UnityEngine.Advertisements), a plain stand-in: there is no ad network here,
// so no placement is ever ready and a show request ends as failed, unless a test has made the next ad
// ready with Advertisement.StandInNextAd (only tests call it; nothing in the game, start or settings does).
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
        private static ShowResult? _next;

        /// <summary>
        /// Only tests call this: the next ad is ready and its show ends with the given result.
        /// </summary>
        public static void StandInNextAd(ShowResult result)
        {
            _next = result;
        }

        // A reset of the player starts a new process: no ad is ready.
        internal static void Forget()
        {
            _next = null;
        }

        // Nothing to connect to.
        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady(string placementId)
        {
            return _next.HasValue;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = _next ?? ShowResult.Failed;
            _next = null;
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
