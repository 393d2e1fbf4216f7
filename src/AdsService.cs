/*
 * Abstract base for ad services: subclasses show and hide banner and interstitial ads, and Init
 * does nothing.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public abstract class AdsService : IGameService
{
    protected AdsService() { }

    public abstract void ShowBanner();
    public abstract void HideBanner();

    public abstract void ShowInterstitial();
    public abstract void HideInterstitial();

    public void Init()
    {

    }
}
