// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): ads load and finish at once, each step logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        readonly string unitId;
        public bool Visible { get; private set; }

        /// <summary>
        /// Size and position are not kept, so the banner has no size or place on screen in this
        /// stub.
        /// </summary>
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            unitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Visible = true;
            Debug.Log("[AdMob] banner " + unitId + " loaded");
        }

        public void Show()
        {
            Visible = true;
            Debug.Log("[AdMob] banner " + unitId + " shown");
        }

        public void Hide()
        {
            Visible = false;
            Debug.Log("[AdMob] banner " + unitId + " hidden");
        }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            unitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("[AdMob] interstitial " + unitId + " loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("[AdMob] interstitial " + unitId + " shown and closed");
            // OnAdClosed fires inside Show, before it returns; the real interstitial raises it
            // only after the user dismisses the ad.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        string unitId;
        bool loaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            unitId = adUnitId;
            loaded = true;
            Debug.Log("[AdMob] rewarded video " + unitId + " loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("[AdMob] rewarded video " + unitId + " watched to the end");
            // The reward is fixed at 1 coins here, while AdMob takes it from the ad unit's
            // settings and raises both events only as the user finishes and closes the video.
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
