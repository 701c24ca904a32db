/*
 * Sets up ad services, ZPlayerPrefs and the Experience singleton at startup. An AdColony
 * interstitial is shown as soon as it loads, and a failed request falls back to a non-incentivized
 * Vungle ad. Each AdColony reward adds its amount to the "Souls" funds through DBManager.
 */
using UnityEngine;
using AdColony;
using SIS;

public class Init : MonoBehaviour
{

    InterstitialAd Ad;

    void Start()
    {
        AdColony.AppOptions options = new AppOptions()
        {
            AdOrientation = AdOrientationType.AdColonyOrientationAll
        };

        string[] zoneIds = new string[2] { "YOUR_ADCOLONY_ZONE_ID_1", "YOUR_ADCOLONY_ZONE_ID_2" };

        Ads.Configure("YOUR_ADCOLONY_APP_ID", options, zoneIds);

        Ads.OnRequestInterstitial += (InterstitialAd ad) =>
        {
            Debug.Log("failed success ad");
            Ad = ad;
            Ads.ShowAd(Ad);
        };

        Ads.OnRequestInterstitialFailed += () =>
        {
            Debug.Log("failed failed");
            Vungle.playAdWithOptions(new System.Collections.Generic.Dictionary<string, object>()
            {
                {"incentivized", false }
            });
        };

        Ads.OnRewardGranted += (string zoneId, bool success, string name, int amount) =>
        {
            DBManager.IncreaseFunds("Souls", amount);
        };

        // Initialize the Publisher's SDK
        Vungle.init("YOUR_VUNGLE_APP_ID", string.Empty, string.Empty);

        ZPlayerPrefs.Initialize("YOUR_PREFS_KEY", "YOUR_PREFS_KEY");

        // Creates or finds the Experience singleton, which sets the static instance field that
        // Bars reads without going through Instance.
        Experience.Instance.Init();

    }

}
