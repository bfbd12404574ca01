// Stand-in for the mobile ads SDK (Unity Ads, UnityEngine.Advertisements): plain, shows nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Host/test settings: whether an ad is available, and how the viewer ends it. Nothing is
        // shown to watch, so an ad counts as skipped unless a host or test says it was watched.
        public static bool ready = true;
        public static ShowResult viewerResult = ShowResult.Skipped;
        // Placements shown, in order.
        public static readonly List<string> shown = new List<string>();

        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId, ShowOptions options)
        {
            if (ready) shown.Add(placementId);
            options?.resultCallback?.Invoke(ready ? viewerResult : ShowResult.Failed);
        }
    }
}
