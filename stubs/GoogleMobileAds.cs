// Stand-in for the Google Mobile Ads Unity plugin (v3 API), an ad service that can't be reached here:
// only the members that the game's scripts call. A load succeeds while the device is reachable,
// and a show plays the ad's events at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("MobileAds.Initialize " + appId);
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

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// This stub reports loaded or failed synchronously, inside the load call, judged only by
        /// Unity's reachability; the real plugin reports a load's outcome later, from the ad
        /// network.
        /// </summary>
        protected void Load(string adUnitId)
        {
            Debug.Log("LoadAd " + adUnitId);
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Raise(OnAdFailedToLoad, new AdFailedToLoadEventArgs { Message = "Network Error" });
            }
            else
            {
                Raise(OnAdLoaded, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opening, the subclass's events and Closed all fire before Show returns, whereas a real
        /// ad closes only when the user dismisses it.
        /// </summary>
        public void Show()
        {
            Raise(OnAdOpening, EventArgs.Empty);
            Play();
            Raise(OnAdClosed, EventArgs.Empty);
        }

        protected virtual void Play()
        {
        }

        protected void Raise<T>(EventHandler<T> handler, T args)
        {
            if (handler != null) handler(this, args);
        }
    }

    public class InterstitialAd : Ad
    {
        private readonly string _adUnitId;

        public InterstitialAd(string adUnitId)
        {
            _adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Load(_adUnitId);
        }

        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load(adUnitId);
        }

        protected override void Play()
        {
            Raise(OnAdStarted, EventArgs.Empty);
            Raise(OnAdRewarded, new Reward { Type = "coins", Amount = 1 });
        }
    }
}
