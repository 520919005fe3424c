// Stand-in for the Unity Ads service (UnityEngine.Advertisements), not Unity's own code: no ad network is reached.
// One setting, nextAd, says what the next ad does; only the host's `ad` command or a test sets it.
using System;
using UnityStandIn;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>What the next ad shown does; null, the default, means that no ad is ready.</summary>
        public static ShowResult? nextAd;

        public static bool IsReady() => nextAd != null;
        public static bool IsReady(string placementId) => nextAd != null;

        public static void Show() => Show("default", null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = nextAd ?? ShowResult.Failed;
            nextAd = null;
            Engine.Lines.Add("ad " + placementId + ": " + result);
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
