/*
 * Tests the rating prompt shown when a level is left, how the saved step and the review link gate
 * it, and the vadim component that prints two values on Start; each test begins on a fresh device
 * from Scene.NewDevice.
 */
using UnityEngine;
using Xunit;

public class ReviewAndVadimTests
{
    public ReviewAndVadimTests()
    {
        Scene.NewDevice();
    }

    [Fact]
    public void Leave_on_a_review_level_asks_for_a_rating_and_RATE_stops_all_later_prompts()
    {
        string shown = Scene.Log(() => Review_APvDZ.Leave(4));
        Assert.Contains("\"Rate us\": If you enjoy the game, please take a moment to rate it. [Later | Rate]", shown);
        // The second Leave(4) prints only its trace line, which Replace strips, so the prompt is
        // not shown again.
        Assert.Equal("", Scene.Log(() => Review_APvDZ.Leave(4)).Replace("Review_APvDZ 4\n", ""));

        // Button 1 must open the platform review link and stop MustShow for any later step.
        string rated = Scene.Log(() => AMAlerts.Tap(1));

        Assert.Contains("Application.OpenURL " + APvDZ_Platform.review_link, rated);
        Assert.False(Review_APvDZ.MustShow(11));
        Assert.False(Review_APvDZ.MustShow(24));
    }

    [Fact]
    public void MustShow_matches_from_the_saved_step_on_and_never_without_a_link()
    {
        Assert.False(Review_APvDZ.MustShow(3));
        Assert.True(Review_APvDZ.MustShow(11));
        Review_APvDZ.Leave(11);
        // Answering Later after Leave(11) moves the saved step on: step 4 no longer matches but 24
        // does.
        AMAlerts.Tap(0);
        Assert.False(Review_APvDZ.MustShow(4));
        Assert.True(Review_APvDZ.MustShow(24));

        string link = APvDZ_Platform.review_link;
        // The link is restored before asserting, because NewDevice does not reset APvDZ_Platform
        // and an empty link would carry into later tests.
        APvDZ_Platform.review_link = string.Empty;
        bool withoutLink = Review_APvDZ.MustShow(24);
        APvDZ_Platform.review_link = link;
        Assert.False(withoutLink);
    }

    [Fact]
    public void Vadim_logs_its_int_and_float_on_Start()
    {
        GameObject go = new GameObject("vadim");
        go.AddComponent<vadim>();

        Assert.Equal("5\n1.23456\n", Scene.Log(() => go.SendMessage("Start")));
        Object.Destroy(go);
    }
}
