// Stand-in for the ad networks (AdsSdk, Chartboost, MoPub), not rebuilt: a request for an ad unit
// loads it (it fails for an empty id); showing an ad raises shown, then dismissed; a shown
// Chartboost interstitial closes at once. What was shown is kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdsSdk
{
    public static int shownCount;

    public static void ShowFullScreen(Action<bool> callback, bool force)
    {
        shownCount++;
        Debug.Log("AdsSdk: full-screen ad shown" + (force ? " (forced)" : string.Empty));
        callback(true);
    }
}

public static class ChartboostAndroid
{
    public static readonly List<string> shown = new List<string>();

    public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
    {
        Debug.Log("Chartboost: started for app " + appId);
    }

    public static void setImpressionsUseActivities(bool impressionsUseActivities) { }

    public static void cacheInterstitial(string location) { Debug.Log("Chartboost: cached interstitial " + location); }

    public static void showInterstitial(string location)
    {
        shown.Add(location);
        Debug.Log("Chartboost: shows interstitial " + location);
        // The finish event, with reason closed, fires before showInterstitial returns; Chartboost
        // raises it only once the player closes the ad.
        ChartboostAndroidManager.RaiseDidFinishInterstitial(location, "closed");
    }
}

public class ChartboostAndroidManager
{
    public static event Action<string, string> didFinishInterstitialEvent;

    internal static void RaiseDidFinishInterstitial(string location, string reason)
    {
        if (didFinishInterstitialEvent != null)
        {
            didFinishInterstitialEvent(location, reason);
        }
    }
}

public static class MoPubAndroid
{
    public static readonly List<string> shown = new List<string>();

    public static void requestInterstitalAd(string adUnitId)
    {
        // The loaded or failed event fires before the request returns; MoPub reports the outcome
        // later, after fetching the ad over the network.
        if (string.IsNullOrEmpty(adUnitId))
        {
            if (MoPubAndroidManager.onInterstitialFailedEvent != null) MoPubAndroidManager.onInterstitialFailedEvent(adUnitId);
            return;
        }
        if (MoPubAndroidManager.onInterstitialLoadedEvent != null) MoPubAndroidManager.onInterstitialLoadedEvent(adUnitId);
    }

    public static void showInterstitalAd(string adUnitId)
    {
        shown.Add(adUnitId);
        if (MoPubAndroidManager.onInterstitialShownEvent != null) MoPubAndroidManager.onInterstitialShownEvent(adUnitId);
        if (MoPubAndroidManager.onInterstitialDismissedEvent != null) MoPubAndroidManager.onInterstitialDismissedEvent(adUnitId);
    }
}

public class MoPubAndroidManager : MonoBehaviour
{
    public static Action<string> onInterstitialLoadedEvent;
    public static Action<string> onInterstitialFailedEvent;
    public static Action<string> onInterstitialShownEvent;
    public static Action<string> onInterstitialClickedEvent;
    public static Action<string> onInterstitialDismissedEvent;
}
