// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt: the ad is ready
// unless a test says otherwise; a shown ad "plays" for a few seconds of game time (isShowing), then reports
// Finished, or the result that a test chose for its own run.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public const float AdSeconds = 3;

        /// <summary>What the next shown ads report; a test may set Skipped or Failed.</summary>
        public static ShowResult result = ShowResult.Finished;

        /// <summary>Whether the ads are ready; a test may set false.</summary>
        public static bool ready = true;

        public static bool isShowing { get; private set; }

        public static bool IsReady() { return ready; }
        public static bool IsReady(string placementId) { return ready; }
        public static void Show() { Show(null, null); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad: showing " + (placementId ?? "video"));
            isShowing = true;
            Host.Later(AdSeconds, () =>
            {
                isShowing = false;
                Debug.Log("Ad: " + result);
                showOptions?.resultCallback?.Invoke(result);
            });
        }
    }
}
