// Stand-in for the rewarded-video ad service (Unity Ads, UnityEngine.Advertisements): no video is ever
// available, so Show answers Failed; only a test's own call to MakeVideoAvailable lets one play to the end.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool videoAvailable;

        /// <summary>Test side only: a rewarded video can be shown (true) or none is available (false).</summary>
        public static void MakeVideoAvailable(bool available) { videoAvailable = available; }

        public static bool IsReady(string placementId) { return videoAvailable; }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = videoAvailable ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Ads: video " + placementId + " " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
