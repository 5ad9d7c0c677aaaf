using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
    public AdmobProperties Properties;

    private AdmobEventManager _events;
    private InterstitialAd _interstitial;
    private bool _interstitialLoaded;
    private bool _rewardVideoLoaded;

    public AdmobEventManager Events
    {
        get { return _events; }
    }

    private void Awake()
    {
        _events = new AdmobEventManager(this);
    }

    private void Start()
    {
#if UNITY_ANDROID
        string appId = Properties.AppIdAndroid;
#elif UNITY_IOS
        string appId = Properties.AppIdIOS;
#else
        string appId = "unused";
#endif
        MobileAds.Initialize(appId);

        _events.AddEvents(RewardBasedVideoAd.Instance);

        RequestInterstitial(0);
        LoadRewardVideo(0);
    }

    private void OnDestroy()
    {
        _events.RemoveEvents(_interstitial);
        _events.RemoveEvents(RewardBasedVideoAd.Instance);
    }

    public void RequestInterstitial(int index)
    {
        _events.RemoveEvents(_interstitial);
        if (_interstitial != null) _interstitial.Destroy();

        _interstitial = new InterstitialAd(GetId(Properties.Interstitials, index));
        _events.AddEvents(_interstitial);
        _interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void LoadRewardVideo(int index)
    {
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), GetId(Properties.RewardVideos, index));
    }

    public void OnAddLoaded(bool isInterstitial)
    {
        if (isInterstitial) _interstitialLoaded = true;
        else _rewardVideoLoaded = true;
    }

    public void ShowInterstitial()
    {
        if (!_interstitialLoaded) return;

        _interstitialLoaded = false;
        _interstitial.Show();
    }

    public void ShowRewardVideo()
    {
        if (!_rewardVideoLoaded) return;

        _rewardVideoLoaded = false;
        RewardBasedVideoAd.Instance.Show();
    }

    private static string GetId(List<AdmobIdItem> items, int index)
    {
        AdmobIdItem item = items[index % items.Count];
#if UNITY_ANDROID
        return item.AdnroidId;
#elif UNITY_IOS
        return item.IosId;
#else
        return item.Editor;
#endif
    }
}
