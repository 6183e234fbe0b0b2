/*
 * Checks that launching the first scene initialises progress, sign-in, Tapjoy and the monetization
 * plugin with the platform promotion id.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void The_start_inits_progress_services_and_the_monetization_plugin()
    {
        Scene.NewDevice();
        List<string> received = new List<string>();
        System.EventHandler<LogEventArgs> onLog = (sender, e) => received.Add(e.Message);
        // The handler is attached only around this Launch and then removed, so the static event
        // keeps no list from this test and only this launch's plugin lines are collected.
        MonetizationListener.LogReceived += onLog;

        string log = Scene.Log(() => Scene.Launch());

        MonetizationListener.LogReceived -= onLog;
        Assert.Contains("Init progress", log);
        Assert.True(PlayGameServices.isSignedIn());
        Assert.Contains("Tapjoy init SUCCESS", log);
        Assert.Contains("promotionId " + APvDZ_Platform.promotionId, log);
        Assert.Contains("Initialize promotionId=" + APvDZ_Platform.promotionId, received);
        Assert.Equal(0f, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.TOMATO));
    }
}
