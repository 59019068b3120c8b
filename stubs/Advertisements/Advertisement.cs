// Stand-in for Unity Ads (UnityEngine.Advertisements, legacy API): placements are ready at once and finish when shown.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get { return false; } }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Debug.Log("[UnityAds] initialized " + gameId);
        }

        public static bool IsReady(string placementId = null)
        {
            return isInitialized;
        }

        /// <summary>
        /// Reports Finished at once, or Failed before Initialize; Unity Ads calls back only when
        /// the shown ad ends.
        /// </summary>
        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            var result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("[UnityAds] " + (placementId ?? "default") + " shown: " + result);
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
