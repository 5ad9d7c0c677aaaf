// Plays Unity's part for AdmobManager: creates it, sends it the engine's messages and makes the game's calls.
using System;
using System.Collections.Generic;

public static class Program
{
    public static void Main()
    {
        AdmobManager manager = new AdmobManager();
        manager.Properties = new AdmobProperties
        {
            Interstitials = new List<AdmobIdItem> { new AdmobIdItem { Editor = "interstitial-1" }, new AdmobIdItem { Editor = "interstitial-2" } },
            RewardVideos = new List<AdmobIdItem> { new AdmobIdItem { Editor = "reward-video-1" }, new AdmobIdItem { Editor = "reward-video-2" } }
        };

        // Awake must come first: it creates Events, which is null until then.
        manager.SendMessage("Awake");
        manager.Events.Subscribe(result => Console.WriteLine("Result: " + result));
        manager.SendMessage("Start");

        // Shows do nothing until a load has been reported through OnAddLoaded.
        manager.ShowInterstitial();
        manager.ShowRewardVideo();

        manager.SendMessage("OnDestroy");
    }
}
