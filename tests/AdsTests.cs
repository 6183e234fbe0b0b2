using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : IDisposable
{
    readonly List<bool> _answers = new List<bool>();

    public AdsTests()
    {
        Scene.NewDevice();
    }

    public void Dispose()
    {
        // Tests below change these statics, and one calls Dispose mid-test, so each starts on
        // Android with two ad units.
        Application.platform = RuntimePlatform.Android;
        APvDZ_Platform.mopubId = new string[] { "00000000000000000000000000000000", "11111111111111111111111111111111" };
    }

    [Fact]
    public void A_loaded_MoPub_ad_is_shown_and_the_next_one_requested()
    {
        MoPubAd.ShowFullScreen(_answers.Add, true);
        // Counted after the first show, so only the second show's ad is compared.
        int shown = MoPubAndroid.shown.Count;
        // Succeeds only if an ad is loaded again after the first show; the MoPub stub loads a
        // requested unit at once.
        MoPubAd.ShowFullScreen(_answers.Add, true);

        Assert.Equal(new[] { true, true }, _answers);
        Assert.Equal(shown + 1, MoPubAndroid.shown.Count);
        Assert.Equal(APvDZ_Platform.mopubId[0], MoPubAndroid.shown.Last());
    }

    [Fact]
    public void An_unforced_show_starts_the_three_minute_pause_and_is_refused_within_it()
    {
        MoPubAd._dt = DateTime.UtcNow.AddMinutes(1);
        // Setting _dt stores its ticks under MoPubTime, so the pause is kept in PlayerPrefs.
        Assert.Equal(MoPubAd._dt.Ticks.ToString(), PlayerPrefs.GetString("MoPubTime"));
        MoPubAd.ShowFullScreen(_answers.Add);
        // A forced show ignores the pause and leaves _dt unchanged, as the range check after it
        // shows.
        MoPubAd.ShowFullScreen(_answers.Add, true);
        Assert.InRange(MoPubAd._dt, DateTime.UtcNow, DateTime.UtcNow.AddMinutes(1));

        MoPubAd._dt = DateTime.UtcNow.AddSeconds(-1);
        MoPubAd.ShowFullScreen(_answers.Add);
        // An unforced show that passes moves the pause three minutes ahead; the 2.9 lower bound
        // allows for the time the call took.
        Assert.InRange(MoPubAd._dt, DateTime.UtcNow.AddMinutes(2.9), DateTime.UtcNow.AddMinutes(3));
        MoPubAd.ShowFullScreen(_answers.Add);

        Assert.Equal(new[] { false, true, true, false }, _answers);
    }

    [Fact]
    public void With_no_ad_loaded_the_caller_waits_for_the_load_or_the_failure()
    {
        string adUnit = APvDZ_Platform.mopubId[0];
        // The answer callback empties the first ad unit id, so the MoPub stub fails the next
        // request for it.
        MoPubAd.ShowFullScreen(shown => APvDZ_Platform.mopubId[0] = string.Empty, true);

        // No ad is loaded and the request for the empty id fails, so this answers false.
        MoPubAd.ShowFullScreen(_answers.Add, true);
        APvDZ_Platform.mopubId[0] = adUnit;
        MoPubAd.ShowFullScreen(shown =>
        {
            _answers.Add(shown);
            MoPubAd.ShowFullScreen(_answers.Add, true);
        }, true);

        Assert.Equal(new[] { false, true, false }, _answers);
        Assert.Equal(adUnit, MoPubAndroid.shown.Last());
    }

    [Fact]
    public void MoPub_answers_false_off_Android_or_without_ad_units_and_follows_the_max_level()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        MoPubAd.ShowFullScreen(_answers.Add, true);
        Application.platform = RuntimePlatform.Android;
        APvDZ_Platform.mopubId = null;
        MoPubAd.ShowFullScreen(_answers.Add, true);
        Assert.Equal(new[] { false, false }, _answers);

        // Restores Android and both ad unit ids before the level-based check.
        Dispose();
        ApplicationStatistics.StartLevel();
        // After a win on level 6 the second ad unit is expected.
        ApplicationStatistics.WinLevel(6, false, 6, 3, 3, 3);
        MoPubAd.ShowFullScreen(_answers.Add, true);
        Assert.Equal(APvDZ_Platform.mopubId[1], MoPubAndroid.shown.Last());
    }

    [Fact]
    public void A_later_launch_shows_the_full_screen_ads_and_Chartboost_pauses_MoPub()
    {
        // Scene.NewDevice leaves showMoPub false; Launch is expected to set it.
        Assert.False(APvDZ_Progress.showMoPub);
        int adsSdk = AdsSdk.shownCount;

        string log = Scene.Log(() => Scene.Launch());

        Assert.True(APvDZ_Progress.showMoPub);
        Assert.Contains("MoPubAd.ShowFullScreen True", log);
        Assert.Contains("AdsSdk.ShowFullScreen True", log);
        Assert.Equal(adsSdk + 1, AdsSdk.shownCount);
        Assert.Equal("Startup", ChartboostAndroid.shown.Last());

        // The stub closes the interstitial at once, raising didFinishInterstitialEvent; that is
        // expected to start MoPub's three-minute pause.
        ChartboostAndroid.showInterstitial("LevelComplete");
        Assert.InRange(MoPubAd._dt, DateTime.UtcNow.AddMinutes(2.9), DateTime.UtcNow.AddMinutes(3));
    }

    [Fact]
    public void Tapjoy_points_credited_on_the_server_become_coins()
    {
        int coins = Upgrade.GetCoins();

        TapjoyPlugin.EarnTapPoints(25);

        Assert.Equal(coins + 25, Upgrade.GetCoins());
    }

    [Fact]
    public void Tapjoy_init_answers_once_and_a_refused_spend_waits_for_the_next_connect()
    {
        int coins = Upgrade.GetCoins();
        // An empty secret makes the stub's connect fail, so this Init answers false.
        TapjoyOffers.Instance.Init(APvDZ_Platform.tapjoyAppId, string.Empty, _answers.Add, points => Upgrade.AddCoins(points));
        // A second Init with null callbacks is expected to do nothing, not even log.
        string ignored = Scene.Log(() => TapjoyOffers.Instance.Init(APvDZ_Platform.tapjoyAppId, APvDZ_Platform.tapjoyAppSecret, null, null));
        TapjoyPlugin.EarnTapPoints(10);
        // Points earned now are not yet coins; they are expected to be credited once the next Init
        // connects.
        Assert.Equal(coins, Upgrade.GetCoins());

        TapjoyOffers.Instance.Init(APvDZ_Platform.tapjoyAppId, APvDZ_Platform.tapjoyAppSecret, _answers.Add, points => Upgrade.AddCoins(points));

        Assert.Equal("", ignored);
        Assert.Equal(new[] { false, true }, _answers);
        Assert.Equal(coins + 10, Upgrade.GetCoins());
    }

    [Fact]
    public void Tapjoy_full_screen_content_is_shown_only_when_there_and_fetched_again_after_it_closes()
    {
        string shown = Scene.Log(() => TapjoyOffers.Instance.ShowFullScreen(TapjoyOffers.EVENT_NAME.WIN_LOSE));
        Assert.Contains("content shown", shown);
        // Only the log after the content was shown is searched, so this checks the event is sent
        // again after it closes.
        Assert.Contains("SendEventSucceeded WIN_LOSE True", shown.Substring(shown.IndexOf("content shown")));

        TapjoyOffers.Instance.Init(APvDZ_Platform.tapjoyAppId, string.Empty, _answers.Add, null);
        // With the connect failed, the stub's Send reports no content, so the fetched event has
        // nothing to show.
        TapjoyOffers.Instance.GetNextEvent(TapjoyOffers.EVENT_NAME.LEVEL_FAIL);
        string notShown = Scene.Log(() => TapjoyOffers.Instance.ShowFullScreen(TapjoyOffers.EVENT_NAME.LEVEL_FAIL));

        Assert.DoesNotContain("content shown", notShown);
        Assert.Contains("GetNextEvent LEVEL_FAIL", notShown);
    }

    [Fact]
    public void Tapjoy_offers_answer_when_the_wall_closes_fails_or_in_the_editor()
    {
        TapjoyOffers.Instance.ShowOffers(_answers.Add);
        Application.platform = RuntimePlatform.WindowsEditor;
        TapjoyOffers.Instance.ShowOffers(_answers.Add);
        Application.platform = RuntimePlatform.Android;
        TapjoyOffers.Instance.Init(APvDZ_Platform.tapjoyAppId, string.Empty, _ => { }, null);
        TapjoyOffers.Instance.ShowOffers(_answers.Add);

        // True from the wall closing, false in the editor, false from the failure when not
        // connected.
        Assert.Equal(new[] { true, false, false }, _answers);
        TapjoyEventRequest request = new TapjoyEventRequest(1, "coins", 5);
        // The request is expected to be marked completed even with no event passed.
        TapjoyOffers.Instance.DidRequestAction(null, request);
        Assert.True(request.completed);
    }
}
