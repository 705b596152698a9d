// Stand-in for Unity Ads (UnityEngine.Advertisements; an ad service, not rebuilt): a video is ready
// once initialized and, when shown, says so and reports Finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady()
        {
            return initialized;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Console.WriteLine("ad: video " + zoneId + " shown");
            Engine.Later(() => options.resultCallback(ShowResult.Finished));
        }

        internal static void Reset()
        {
            initialized = false;
        }
    }
}
