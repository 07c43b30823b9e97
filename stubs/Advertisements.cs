// Stand-in for the Unity Ads network (an ad service, not rebuilt here): Initialize makes it
// initialized, every placement is ready once initialized, and Show reports Finished, as if the
// video was watched to its end.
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
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Ad video " + placementId + " shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
