/*
 * Shows MoPub interstitial ads on Android through static state: at most one pending caller
 * callback, flags for whether an ad is loading or loaded, and a stored earliest time for the next
 * unforced show. The static constructor creates the manager object, subscribes to the load and
 * failure events and starts the first load. ShowFullScreen either answers at once with a ready ad
 * or leaves the callback for an event handler to answer. Ad unit index 0 is used while the max
 * level is under 6, otherwise 1.
 */
using System;
using UnityEngine;

public static class MoPubAd
{
    private static System.Action<bool> _callback;
    private static bool _loading;
    private static bool _loaded;
    private static bool _force = true;

    static MoPubAd()
    {
        var adUnitIds = APvDZ_Platform.mopubId;

        // With no ad unit ids, no handlers are subscribed and no load starts; ShowFullScreen
        // rejects this case too.
        if (adUnitIds == null)
            return;

        GameObject go = new GameObject("MoPubAndroidManager");
        go.AddComponent<MoPubAndroidManager>();

        // Called when an interstitial has been loaded from 'RequestInterstitialAd' call
        MoPubAndroidManager.onInterstitialLoadedEvent += (string adUnitId) => {
            Debug.Log("MoPub >> InterstitialLoadedEvent " + adUnitId);
            _loading = false;
            _loaded = true;
            if (_callback != null)
            {
                // Force skips the cooldown; an unforced show needs the current time past the
                // stored time, then pushes it three minutes ahead.
                if (_force || DateTime.UtcNow > _dt)
                {
                    if (!_force)
                        _dt = DateTime.UtcNow.AddMinutes(3);

                    MoPubAndroid.showInterstitalAd(adUnitId);
                    _loaded = false;
                    _callback(true);
                    _callback = null;
                    // A new load starts right after showing so an ad can be ready for the next
                    // call.
                    _loading = true;
                    MoPubAndroid.requestInterstitalAd(APvDZ_Platform.mopubId[ApplicationStatistics.GetMaxLevel() < 6 ? 0 : 1]);
                }
                else
                {
                    // Outside the cooldown the caller gets false, but _loaded stays true for a
                    // later call.
                    _callback(false);
                    _callback = null;
                }
            }
        };

        // Called when an interstitial has failed 'RequestInterstitialAd'
        MoPubAndroidManager.onInterstitialFailedEvent += (string adUnitId) => {
            Debug.Log("MoPub >> InterstitialFailedEvent " + adUnitId);
            _loading = false;
            _loaded = false;
            if (_callback != null)
            {
                _callback(false);
                _callback = null;
                // On failure a reload starts only if a caller was waiting; otherwise
                // ShowFullScreen starts the next load.
                _loading = true;
                MoPubAndroid.requestInterstitalAd(APvDZ_Platform.mopubId[ApplicationStatistics.GetMaxLevel() < 6 ? 0 : 1]);
            }
        };

        // Called when an interstitial has been displayed
        MoPubAndroidManager.onInterstitialShownEvent += (string adUnitId) => {
            Debug.Log("MoPub >> InterstitialShownEvent " + adUnitId);
        };

        // Called when an interstitial has been clicked
        MoPubAndroidManager.onInterstitialClickedEvent += (string adUnitId) => {
            Debug.Log("MoPub >> InterstitialClickedEvent " + adUnitId);
        };

        // Called when an interstitial has been dismissed
        MoPubAndroidManager.onInterstitialDismissedEvent += (string adUnitId) => {
            Debug.Log("MoPub >> InterstitialDismissedEvent " + adUnitId);
        };

		_loading = true;
        MoPubAndroid.requestInterstitalAd(APvDZ_Platform.mopubId[ApplicationStatistics.GetMaxLevel() < 6 ? 0 : 1]);
    }

    public static DateTime _dt
    {
        get
        {
            // Stored as tick text; a missing, unparsable or non-positive value falls back to the
            // current time and is written back.
            var result = DateTime.UtcNow;
            long dt;
            if (long.TryParse(PlayerPrefs.GetString("MoPubTime", "0"), out dt) && dt > 0)
                result = new DateTime(dt);
            else
                _dt = result;
            return result;
        }
        set
        {
            PlayerPrefs.SetString("MoPubTime", value.Ticks.ToString());
            PlayerPrefs.Save();
        }
    }

    public static void ShowFullScreen(Action<bool> callback, bool force = false)
    {
        var adUnitIds = APvDZ_Platform.mopubId;

        // A second caller while one is pending is refused with false rather than queued.
        if (_callback != null || Application.platform != RuntimePlatform.Android || adUnitIds == null)
        {
            callback(false);
            return;
        }

        _callback = callback;
        _force = force;

        // Without a loaded ad the callback stays pending until the load or failure handler answers
        // it.
        if (_loaded)
        {
            if (_force || DateTime.UtcNow > _dt)
            {
                if (!_force)
                    _dt = DateTime.UtcNow.AddMinutes(3);

                MoPubAndroid.showInterstitalAd(adUnitIds[ApplicationStatistics.GetMaxLevel() < 6 ? 0 : 1]);
                _loaded = false;
                _callback(true);
                _callback = null;
            }
            else
            {
                _callback(false);
                _callback = null;
            }
        }

        // Also runs after a show above, since that path clears _loaded without starting a load.
        if (!_loading)
        {
            _loading = true;
            MoPubAndroid.requestInterstitalAd(adUnitIds[ApplicationStatistics.GetMaxLevel() < 6 ? 0 : 1]);
        }
    }

}
