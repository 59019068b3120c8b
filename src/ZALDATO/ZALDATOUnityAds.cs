/*
 * Keeps one persistent Unity Ads component across scenes, initializes the Advertisement SDK with
 * adsKey, and shows the "rewardedVideo" placement on request.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace ZALDATO
{
    public class ZALDATOUnityAds : MonoBehaviour
    {
        public static ZALDATOUnityAds THIS;

        public string adsKey;

        void Awake()
        {
            // The first instance survives scene loads; any later instance destroys its whole
            // GameObject, so other components on that object go with it.
            if (THIS == null)
            {
                THIS = this;
                DontDestroyOnLoad(this);
            }
            else if (THIS != this)
            {
                Destroy(gameObject);
            }
        }

        void Start()
        {
            Advertisement.Initialize(adsKey);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void ShowVideo()
        {
            // If the placement is not ready, nothing is shown and only an error is logged; the
            // caller gets no result.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                Debug.LogError("----------");
            }
        }

        private void HandleShowResult(ShowResult result)
        {
            // Only Finished is acted on, and only by logging; Skipped and Failed do nothing, so no
            // reward is granted in this class.
            switch (result)
            {
                case ShowResult.Finished:
                    {
                        Debug.LogError("Add Bonus Here");
                        break;
                    }
                case ShowResult.Skipped:
                    {
                        break;
                    }
                case ShowResult.Failed:
                    {
                        break;
                    }
            }
        }
    }
}
