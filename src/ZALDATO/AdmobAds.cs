/*
 * Drives Google Mobile Ads banner, interstitial and rewarded video ads from one instance that
 * persists across scene loads. Awake keeps the first instance in instance_ and destroys the
 * GameObject of any later copy. Start builds the shared AdRequest first and then loads all three
 * formats. The banner stays hidden until ShowBanner(true), and the interstitial and rewarded video
 * are each loaded again after they close. The show methods do nothing when no ad is loaded.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System;

namespace ZALDATO
{
    public class AdmobAds : MonoBehaviour
    {
        public Text txtDisplay;
        public static AdmobAds instance_;
        public BannerView bannerView;
		public InterstitialAd interstitial;
		private RewardBasedVideoAd rewardBasedVideo;
		private static AdRequest adRequest;
        public String bannerID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        public String adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
        public String videoId = "ca-app-pub-3940256099942544/5224354917";

        void Awake()
        {
            if (instance_ == null)
            {
                instance_ = this;
                DontDestroyOnLoad(this);
            }
            else if (instance_ != this)
            { Destroy(gameObject); }
        }

        // Use this for initialization
        void Start()
		{
			// Must come before the next two calls, which pass the static adRequest to LoadAd.
			adRequest = RequestAds ();
			RequestBanner ();
			Requestinterestitial ();
			RequestRewardBasedVideo ();
		}

		/// <summary>
		/// bannerView is created in Start, so calling this before Start has run dereferences null.
		/// </summary>
		public void ShowBanner(bool isShow)
		{
            if (isShow)
                bannerView.Show();
            else
                bannerView.Hide();
		}

		private void RequestBanner()
		{
			bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);
			bannerView.LoadAd(adRequest);
			// Hidden right after the load request, so the banner appears only through
			// ShowBanner(true).
			bannerView.Hide ();
		}

		public void ShowInterestitial()
		{
			// IsLoaded guards against showing while the request is still pending or has failed.
			if (interstitial.IsLoaded()) {
				interstitial.Show();
			}
		}

		private void Requestinterestitial()
		{
			// Each call creates a new InterstitialAd, so the close handler is attached to that new
			// object.
			interstitial = new InterstitialAd(adUnitId);
			interstitial.OnAdClosed += HandleInterstitialClosed;
			interstitial.LoadAd(adRequest);          
		}

		private void HandleInterstitialClosed(object sender, System.EventArgs args)
		{
			print("HandleInterstitialClosed event received");
			// Loads a fresh interstitial after each close so the next ShowInterestitial call has
			// one ready.
			Requestinterestitial ();
		}

		private AdRequest RequestAds()
		{
			return new AdRequest.Builder ().Build ();
		}

		private void RequestRewardBasedVideo() {
			// Instance is a shared singleton rather than a new object.
			rewardBasedVideo = RewardBasedVideoAd.Instance;
			AdRequest request = new AdRequest.Builder().Build();
			rewardBasedVideo.LoadAd(request, videoId);
			// The reward and close handlers are added on every call, so calling this again adds
			// another subscription.
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		}

		private void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
		{
			// A rewarded video is single use, so the next one is loaded after each close.
			rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), videoId);
		}

		public void CallShowVideo() {
			if (rewardBasedVideo.IsLoaded ()) {
				rewardBasedVideo.Show ();
			}
		}
		private void HandleRewardBasedVideoRewarded(object sender, Reward args)
		{
			string type = args.Type;
			double amount = args.Amount;
			print(
				"User rewarded with: "
				+ amount.ToString() + " " + type);
			// Needs txtDisplay assigned in the Inspector, or the reward callback throws here.
			txtDisplay.text = "User rewarded with: " + amount.ToString() + " ---- " + type;
		}
    }
}
