/*
 * Xunit tests drive AdmobManager as Unity would, through SendMessage, against the stubbed ad
 * plugin, and record each AdResult that the manager's Events deliver. Each test gets a fresh
 * manager: the constructor makes the network reachable, captures the console and runs Awake, and
 * Dispose runs OnDestroy. Reachability, the console and RewardBasedVideoAd.Instance are static, so
 * parallel runs are disabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AdmobManagerTests : IDisposable
{
    private readonly List<AdResult> _results = new List<AdResult>();
    private readonly StringWriter _log = new StringWriter();
    private readonly AdmobManager _manager = new AdmobManager();

    public AdmobManagerTests()
    {
        // A test sets this to NotReachable, and the value is static, so it is reset for every
        // test.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The stub's Debug.Log writes to the console, so its captured "LoadAd id" lines let Loads
        // count requests per ad unit.
        Console.SetOut(_log);
        _manager.Properties = new AdmobProperties
        {
            Interstitials = new List<AdmobIdItem> { new AdmobIdItem { Editor = "interstitial-0" } },
            RewardVideos = new List<AdmobIdItem> { new AdmobIdItem { Editor = "video-0" }, new AdmobIdItem { Editor = "video-1" } }
        };
        // Awake must run before Subscribe, because Events is only created in Awake.
        _manager.SendMessage("Awake");
        _manager.Events.Subscribe(_results.Add);
    }

    /// <summary>
    /// OnDestroy detaches this manager from the shared reward video singleton, so later tests'
    /// shows don't reach it.
    /// </summary>
    public void Dispose()
    {
        _manager.SendMessage("OnDestroy");
    }

    private int Loads(string adUnitId)
    {
        return Regex.Matches(_log.ToString(), "LoadAd " + adUnitId).Count;
    }

    [Fact]
    public void InterstitialShowsThenTheNextOneLoadsAndShows()
    {
        _manager.SendMessage("Start");
        // Drops the two Loaded results that Start's loads produce.
        _results.Clear();

        _manager.ShowInterstitial();
        _manager.ShowInterstitial();

        // Both shows play, so a fresh interstitial must be loaded between them; its Loaded arrives
        // before the first Closed.
        Assert.Equal(new[] { AdResult.Opening, AdResult.Loaded, AdResult.Closed, AdResult.Opening, AdResult.Loaded, AdResult.Closed }, _results);
    }

    [Fact]
    public void RewardVideoShowsRewardsAndReloads()
    {
        _manager.SendMessage("Start");
        _results.Clear();

        _manager.ShowRewardVideo();

        Assert.Equal(new[] { AdResult.Opening, AdResult.Start, AdResult.Loaded, AdResult.Reward, AdResult.Loaded, AdResult.Closed }, _results);
    }

    [Fact]
    public void SubscribingTwiceDeliversOnceAndUnsubscribeStopsDelivery()
    {
        // The same handler subscribed twice; Start's two loads must still give only two results.
        _manager.Events.Subscribe(_results.Add);
        _manager.SendMessage("Start");
        Assert.Equal(new[] { AdResult.Loaded, AdResult.Loaded }, _results);

        // A new delegate for the same method on the same list compares equal, so this removes the
        // subscription.
        _manager.Events.Unsubscribe(_results.Add);
        _manager.ShowInterstitial();
        Assert.Equal(2, _results.Count);
    }

    [Fact]
    public void FailedLoadOfflineAsksForNoOtherAdAndNothingShows()
    {
        // Offline, both loads in Start fail, so neither show has anything to play.
        Application.internetReachability = NetworkReachability.NotReachable;
        _manager.SendMessage("Start");
        _manager.ShowInterstitial();
        _manager.ShowRewardVideo();

        Assert.Equal(new[] { AdResult.Failed, AdResult.Failed }, _results);
    }

    [Fact]
    public void FailedLoadOnlineAsksAgainAndTheIndexWrapsRoundItsList()
    {
        _manager.SendMessage("Start");
        _results.Clear();
        AdFailedToLoadEventArgs noFill = new AdFailedToLoadEventArgs { Message = "No fill" };

        // Called directly with a null sender to simulate a no-fill failure.
        _manager.Events.Interstitial_OnAdFailedToLoad(null, noFill);
        _manager.Events.RewardBasedVideo_OnAdFailedToLoad(null, noFill);
        // Start's load plus one retry; the list has one item, so the retry's index wraps to 0.
        Assert.Equal(2, Loads("interstitial-0"));
        Assert.Equal(1, Loads("video-1"));

        // With one item left, any index modulo 1 is 0, so the next retry asks for video-0 again.
        _manager.Properties.RewardVideos.RemoveAt(1);
        _manager.Events.RewardBasedVideo_OnAdFailedToLoad(null, noFill);
        Assert.Equal(2, Loads("video-0"));
        Assert.Equal(new[] { AdResult.Loaded, AdResult.Failed, AdResult.Loaded, AdResult.Failed, AdResult.Loaded, AdResult.Failed }, _results);
    }

    [Fact]
    public void HandlerWhoseCallThrowsReportsFailed()
    {
        _manager.SendMessage("Start");
        // An empty list makes GetId compute index % 0, which throws DivideByZeroException.
        _manager.Properties.RewardVideos.Clear();
        _results.Clear();

        _manager.ShowRewardVideo();

        Assert.Equal(new[] { AdResult.Opening, AdResult.Start, AdResult.Failed, AdResult.Failed }, _results);
    }

    [Fact]
    public void LeavingTheAppReportsLeaveAppAndReloads()
    {
        _manager.SendMessage("Start");
        _results.Clear();

        _manager.Events.RewardBasedVideo_OnAdLeavingApplication(null, EventArgs.Empty);

        Assert.Equal(new[] { AdResult.Loaded, AdResult.LeaveApp }, _results);
    }

    [Fact]
    public void AfterOnDestroyTheRewardVideosEventsReachNobody()
    {
        _manager.SendMessage("Start");
        _manager.SendMessage("OnDestroy");
        _results.Clear();

        // The singleton still raises its events, but no handler of this manager remains.
        RewardBasedVideoAd.Instance.Show();

        Assert.Empty(_results);
    }
}
