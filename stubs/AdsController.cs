// Stand-in for the ad service the game calls (AdsController): no ads are fetched. See README.
using UnityEngine;

/// <summary>
/// The ad service: no ads are fetched; an interstitial counts as loaded once ads are initialized,
/// and showing one prints "ads: interstitial".
/// </summary>
public class AdsController : MonoBehaviour
{
    private bool initialized;
    private bool personalizedAds = true;

    public void InitializeAds()
    {
        initialized = true;
    }

    public void Reconfigure(bool personalized)
    {
        personalizedAds = personalized;
    }

    public bool IsInterstitialAdLoaded()
    {
        return initialized;
    }

    public void ShowInterstitialAd()
    {
        if (!initialized) return;
        System.Console.WriteLine("ads: interstitial");
    }
}
