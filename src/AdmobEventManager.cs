/*
 * Turns Google Mobile Ads callbacks for interstitials and reward-based videos into a single
 * AdResult stream for the rest of the game. Callers attach the handlers to an ad object with
 * AddEvents and detach them with RemoveEvents. Each handler logs the event and may ask the
 * AdmobManager to request, load or record another ad. It then raises Result through ManageResult.
 * An exception inside a handler's try block is logged and reported as AdResult.Failed instead of
 * being thrown back to the ad callback.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobEventManager
{
    /// <summary>
    /// Concrete subclass that gives UnityEvent&lt;AdResult&gt; a non-generic type, so the Result
    /// field can be created with new.
    /// </summary>
    public class AdResultEvent : UnityEngine.Events.UnityEvent<AdResult> { };

    /// <summary>
    /// Manager that most handlers call back into. If it is null, the resulting
    /// NullReferenceException is caught and reported as Failed.
    /// </summary>
    private readonly AdmobManager _manager;

    /// <summary>
    /// Public channel for outcomes. Registering through Subscribe keeps a listener from being added
    /// twice.
    /// </summary>
    public AdResultEvent Result = new AdResultEvent();



    public AdmobEventManager(AdmobManager manager)
    {
        _manager = manager;
    }

    public void Subscribe(UnityEngine.Events.UnityAction<AdResult> action)
    {
        // Removing first makes Subscribe idempotent. Calling it twice with the same action leaves
        // one registration, so each result reaches that listener once.
        Result.RemoveListener(action);
        Result.AddListener(action);
    }

    public void Unsubscribe(UnityEngine.Events.UnityAction<AdResult> action)
    {
        Result.RemoveListener(action);
    }


    /************** INTERSTITIALS EVENTS ********************/
    #region Interstitial

    public void AddEvents(InterstitialAd interstitialAd)
    {
        // A null ad is ignored. C# events allow duplicates, so calling AddEvents twice on the same
        // ad makes each callback fire twice until RemoveEvents has been called as many times.
        if (interstitialAd == null) return;

        interstitialAd.OnAdFailedToLoad += Interstitial_OnAdFailedToLoad;
        interstitialAd.OnAdOpening += Interstitial_OnAdOpening;
        interstitialAd.OnAdLoaded += Interstitial_OnAdLoaded;
        interstitialAd.OnAdClosed += Interstitial_OnAdClosed;
    }

    public void RemoveEvents(InterstitialAd interstitialAd)
    {
        // Each -= removes one subscription, so this must be given the same ad instance that was
        // passed to AddEvents.
        if (interstitialAd == null) return;

        interstitialAd.OnAdFailedToLoad -= Interstitial_OnAdFailedToLoad;
        interstitialAd.OnAdOpening -= Interstitial_OnAdOpening;
        interstitialAd.OnAdLoaded -= Interstitial_OnAdLoaded;
        interstitialAd.OnAdClosed -= Interstitial_OnAdClosed;
    }

    public void Interstitial_OnAdClosed(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Cloased Interstitial");

            // The next interstitial is requested before Closed is raised, so by the time listeners
            // react to Closed the request has already been issued.
            _manager.RequestInterstitial(0);

            ManageResult(AdResult.Closed);
        }
        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }

    public void Interstitial_OnAdLoaded(object sender, EventArgs e)
    {
        try
        {
            // The flag true marks an interstitial load. The reward-video handler passes false.
            _manager.OnAddLoaded(true);

            DebugLog("Loaded Interstitial");

            ManageResult(AdResult.Loaded);
        }
        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }

    public void Interstitial_OnAdOpening(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Opening Interstitial");

            ManageResult(AdResult.Opening);
        }
        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }

    public void Interstitial_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        try
        {
            DebugLog("Failed to load Interstitial");

            DebugLog(e.Message);

            // A new request is made only while connected. Offline, nothing is requested and
            // listeners just receive Failed.
            if (ConnectionUtils.Instance.IsConnected) _manager.RequestInterstitial(0);

            ManageResult(AdResult.Failed);
        }
        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }
    #endregion
    /************** INTERSTITIALS EVENTS ********************/


    /************** REWARD VIDEO EVENTS **********************/
    #region Reward Video
    public void AddEvents(RewardBasedVideoAd rewardBasedVideo)
    {
        if (rewardBasedVideo == null) return;

        rewardBasedVideo.OnAdLoaded += RewardBasedVideo_OnAdLoaded;
        rewardBasedVideo.OnAdFailedToLoad += RewardBasedVideo_OnAdFailedToLoad;
        rewardBasedVideo.OnAdOpening += RewardBasedVideo_OnAdOpening;
        rewardBasedVideo.OnAdStarted += RewardBasedVideo_OnAdStarted;
        rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
        rewardBasedVideo.OnAdClosed += RewardBasedVideo_OnAdClosed;
        rewardBasedVideo.OnAdLeavingApplication += RewardBasedVideo_OnAdLeavingApplication;
    }

    public void RemoveEvents(RewardBasedVideoAd rewardBasedVideo)
    {
        if (rewardBasedVideo == null) return;
        rewardBasedVideo.OnAdLoaded -= RewardBasedVideo_OnAdLoaded;
        rewardBasedVideo.OnAdFailedToLoad -= RewardBasedVideo_OnAdFailedToLoad;
        rewardBasedVideo.OnAdOpening -= RewardBasedVideo_OnAdOpening;
        rewardBasedVideo.OnAdStarted -= RewardBasedVideo_OnAdStarted;
        rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
        rewardBasedVideo.OnAdClosed -= RewardBasedVideo_OnAdClosed;
        rewardBasedVideo.OnAdLeavingApplication -= RewardBasedVideo_OnAdLeavingApplication;
    }

    public void RewardBasedVideo_OnAdLeavingApplication(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Leave app RewardeVideo");
            // Leaving the app, closing and being rewarded each call LoadRewardVideo(0). A video
            // that rewards and then closes therefore issues two load calls.
            _manager.LoadRewardVideo(0);

            ManageResult(AdResult.LeaveApp);
        }
        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }

    public void RewardBasedVideo_OnAdClosed(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Cloased RewardeVideo");

            _manager.LoadRewardVideo(0);

            ManageResult(AdResult.Closed);
        }
        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }

    public void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
    {
        try
        {
            // Type and Amount are only logged. Listeners receive AdResult.Reward with no amount.
            DebugLog(String.Format("Reward Type - {0}, Amount - {1}  RewardeVideo", e.Type, e.Amount));

            _manager.LoadRewardVideo(0);

            ManageResult(AdResult.Reward);
        }
        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }

    public void RewardBasedVideo_OnAdStarted(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Started RewardeVideo");

            ManageResult(AdResult.Start);
        }
        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }

    public void RewardBasedVideo_OnAdOpening(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Open RewardeVideo");

            ManageResult(AdResult.Opening);
        }
        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }

    public void RewardBasedVideo_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        try
        {
            DebugLog("Failed RewardeVideo");

            DebugLog(e.Message);

            // Unlike the other reward-video handlers, this call passes 1 rather than 0, and it
            // runs only while connected.
            if (ConnectionUtils.Instance.IsConnected) _manager.LoadRewardVideo(1);

            ManageResult(AdResult.Failed);
        }

        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }

    public void RewardBasedVideo_OnAdLoaded(object sender, EventArgs e)
    {
        try
        {
            _manager.OnAddLoaded(false);
            DebugLog("Loaded RewardeVideo");
            ManageResult(AdResult.Loaded);
        }
        catch (Exception exception)
        {
            ManageFailResult(exception.Message);
        }
    }
    #endregion
    /************** REWARD VIDEO EVENTS **********************/

    public void ManageFailResult(string message)
    {
        // This method has no try of its own. An exception thrown by a listener here propagates out
        // of the handler to whatever raised the ad callback.
        DebugLog(message);
        ManageResult(AdResult.Failed);
    }

    public void ManageResult(AdResult result)
    {
        // Invoke runs every current listener synchronously, on the same thread that delivered the
        // ad callback.
        Result.Invoke(result);
    }

    public void DebugLog(string message)
    {
        // Every message is wrapped in fixed marker text. For example, "Loaded Interstitial" prints
        // as ******LOG:AdmobManager --- Loaded Interstitial ******.
        UnityEngine.Debug.Log(String.Format("******LOG:AdmobManager --- {0} ******", message));
    }
}
