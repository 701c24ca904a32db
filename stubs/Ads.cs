// Stand-ins for the ad services AdColony and Vungle. No ad is ever filled here: a request for an
// interstitial fails, and no reward is granted unless a test's own call raises the event.
using System;
using System.Collections.Generic;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll }

    public class AppOptions
    {
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup, ShowPostPopup;
    }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        public static Action<InterstitialAd> OnRequestInterstitial;
        public static Action OnRequestInterstitialFailed;
        public static Action<string, bool, string, int> OnRewardGranted;
        /// <summary>Ads handed to ShowAd, newest last.</summary>
        public static readonly List<InterstitialAd> Shown = new List<InterstitialAd>();

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds) { }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions) => OnRequestInterstitialFailed?.Invoke();

        public static void ShowAd(InterstitialAd ad) => Shown.Add(ad);
    }
}

public static class Vungle
{
    /// <summary>The options of each play request; none is filled.</summary>
    public static readonly List<Dictionary<string, object>> PlayRequests = new List<Dictionary<string, object>>();

    public static void init(string androidAppId, string iosAppId, string winAppId) { }

    public static void playAdWithOptions(Dictionary<string, object> options) => PlayRequests.Add(options);
}
