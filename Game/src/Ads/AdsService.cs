using System;
using AmplitudeMetrics;
using DevTools;
using GoogleMobileAds.Api;
using UnityEngine;
using Utils.Collections;

namespace Ads
{
    /// <summary>
    /// Keeps one rewarded video loaded: the constructor requests the first, and a close or failed
    /// load requests the next. Shows and hides the banner of the screen on top.
    /// </summary>
    public class AdsService
    {
        /// <summary>
        /// Where each placement's banner sits on the screen.
        /// </summary>
        private static readonly Map<BannerPlacement, AdPosition> bannerPositions = Map.Of(
            Entry.Create(BannerPlacement.SelectorScreen, AdPosition.Bottom)
        );

        private readonly RewardBasedVideoAd rewardBasedVideoAd;
        private BannerView bannerView;

        public AdsService()
        {
            Debug.Log("Ads - Initialize MobileAds");
            
            // The SDK is started before the ad instance is fetched and the first load is
            // requested.
            MobileAds.Initialize(GetAppId());
            
            rewardBasedVideoAd = RewardBasedVideoAd.Instance;
            // Listeners go on before the first load so an early load or failure is still handled.
            AddListeners();
            RequestVideoReward();
        }

        private void AddListeners()
        {
            rewardBasedVideoAd.OnAdClosed += HandleOnAdClosed;
            // Called when an ad request failed to load.
            rewardBasedVideoAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            // Called when the ad will leave the application
            rewardBasedVideoAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;
            // Called when an ad request has successfully loaded.
            rewardBasedVideoAd.OnAdLoaded += HandleOnAdLoaded;
            // Called when an ad is shown.
            rewardBasedVideoAd.OnAdOpening += HandleOnAdOpening;
            rewardBasedVideoAd.OnAdRewarded += HandleOnAdRewarded;
            rewardBasedVideoAd.OnAdStarted += HandleOnAdStarted;
            // Called when the ad has completed playing.
            rewardBasedVideoAd.OnAdCompleted += HandleOnAdCompleted;
        }

        /// <summary>
        /// Returns silently when nothing is loaded. No request is made here; reloading is left to
        /// the close and failure handlers.
        /// </summary>
        public void ShowVideoReward()
        {
            var isLoaded = rewardBasedVideoAd.IsLoaded();
            Debug.Log("Ads - ShowVideoAd. IsLoaded: " + isLoaded);
            if (!isLoaded)
            {
                return;
            }
            
            rewardBasedVideoAd.Show();
        }

        /// <summary>
        /// Requests a new banner where the placement puts it, in place of the one before.
        /// </summary>
        public void ShowBanner(BannerPlacement placement)
        {
            bannerView?.Destroy();
            var unitId = ApplicationProperties.GetString("admob.android.banner.adunit");
            bannerView = new BannerView(unitId, AdSize.Banner, bannerPositions[placement]);
            bannerView.OnAdLoaded += HandleOnBannerLoaded;
            bannerView.OnAdFailedToLoad += HandleOnBannerFailedToLoad;
            bannerView.LoadAd(new AdRequest.Builder().Build());
            bannerView.Show();
            Debug.Log("Ads - LoadBanner: " + unitId + " at " + placement);
        }

        public void HideBanner()
        {
            // The first screens come up before any banner was requested.
            if (bannerView == null) return;
            Debug.Log("Ads - HideBanner");
            bannerView.Hide();
        }

        private void RequestVideoReward()
        {
            var unitId = GetAdUnitId();
            rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), unitId);
            Debug.Log("Ads - LoadVideo: " + unitId);
        }

        private static string GetAppId()
        {
            return ApplicationProperties.GetString("admob.android.appid");
        }

        private static string GetAdUnitId()
        {
            return ApplicationProperties.GetString("admob.android.video.adunit");
        }
        #region listeners

        private void HandleOnAdLoaded(object sender, EventArgs args)
        {
            Debug.Log("Ads - HandleOnAdLoaded");
        }

        private void HandleOnBannerLoaded(object sender, EventArgs args)
        {
            Debug.Log("Ads - HandleOnBannerLoaded");
            Metrics.BannerShown(true);
        }

        private void HandleOnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("Ads - Banner ad failed to load: " + args.Message);
            Metrics.BannerShown(false);
        }

        private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("Ads - Rewarded video ad failed to load: " + args.Message);
            // Retries at once with no delay or limit, so every failure leads straight to another
            // request.
            RequestVideoReward();
        }

        private void HandleOnAdOpening(object sender, EventArgs args)
        {
            Debug.Log("Ads - HandleOnAdOpening");
        }

        private void HandleOnAdStarted(object sender, EventArgs args)
        {
            Debug.Log("Ads - HandleOnAdStarted");
        }

        private void HandleOnAdClosed(object sender, EventArgs args)
        {
            Debug.Log("Ads - HandleOnAdClosed");
            // A shown video cannot be shown again, so the next one is requested here.
            RequestVideoReward();
        }

        private void HandleOnAdRewarded(object sender, EventArgs args)
        {
            Debug.Log("Ads - HandleOnAdRewarded");
        }

        private void HandleOnAdLeavingApplication(object sender, EventArgs args)
        {
            Debug.Log("Ads - HandleOnAdLeavingApplication");
        }

        private void HandleOnAdCompleted(object sender, EventArgs args)
        {
            Debug.Log("Ads - HandleOnAdCompleted");
        }
        #endregion        
    }
}
