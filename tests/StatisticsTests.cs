/*
 * Tests the statistics component that stores event counts in a SQLite database in the data folder
 * and sends them as Flurry events. Each test starts on a fresh device with an empty event list,
 * then checks event names, their order and their parameters through FlurryBinding.events.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StatisticsTests
{
    public StatisticsTests()
    {
        Scene.NewDevice();
        // Clearing after NewDevice leaves in the list only the events each test triggers.
        FlurryBinding.events.Clear();
    }

    static List<string> EventNames()
    {
        // Names are kept in send order, so the list asserts also check ordering.
        return FlurryBinding.events.Select(e => e.Key).ToList();
    }

    [Fact]
    public void The_database_is_created_once_and_keeps_its_rows()
    {
        using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(Path.Combine(Application.persistentDataPath, "ApplicationStatistics.db")))
        {
            // Both tables must exist as soon as NewDevice has added the component.
            Assert.Equal(2, db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name IN ('LEVELS', 'EVENT_COUNT')"));
        }
        ApplicationStatistics first = ApplicationStatistics.Instance;
        GameObject duplicate = new GameObject("ApplicationStatistics");
        duplicate.AddComponent<ApplicationStatistics>();
        // A second component with the same name is removed from the scene, and the first stays the
        // Instance.
        Assert.DoesNotContain(duplicate, GameObject.scene);
        Assert.Same(first, ApplicationStatistics.Instance);

        ApplicationStatistics.StartLevel();
        ApplicationStatistics.WinLevel(2, false, 6, 3, 3, 3);
        // Destroying the instance makes Instance return a new one, yet the win recorded before is
        // still read back from the database.
        Object.Destroy(first.gameObject);

        Assert.NotSame(first, ApplicationStatistics.Instance);
        Assert.Equal(1, ApplicationStatistics.GetWinCount(2));
    }

    [Fact]
    public void Levels_are_counted_and_reported_with_the_bonuses_used()
    {
        ApplicationStatistics.StartLevel();
        // Spec indices 0 and 2 appear as Airstrike and First_Aid, both in the per-use events and
        // in the Bag_lost use list.
        ApplicationStatistics.UseSpec(0, 4);
        ApplicationStatistics.UseSpec(2, 4);
        // One win sends Level_win, Game_Repeate, Bag_lost and LevelStars in that order, and
        // LevelStars forLoc carries the 10 passed here.
        ApplicationStatistics.WinLevel(4, true, 3, 2, 10, 20);
        ApplicationStatistics.LoseLevel(4, false, 0);

        Assert.Equal(new[] { "Bonus_use_Airstrike", "Bonus_use_First_Aid", "Level_win", "Game_Repeate", "Bag_lost", "LevelStars", "Level_lose" }, EventNames());
        Assert.Equal("1", Scene.LastEvent("Level_win")["attempt"]);
        // lvl is one more than the level index passed, so 4 is reported as 5.
        Assert.Equal("5", Scene.LastEvent("Level_win")["lvl"]);
        // The bonuses used since StartLevel, each followed by a space.
        Assert.Equal("Airstrike First_Aid ", Scene.LastEvent("Bag_lost")["use"]);
        Assert.Equal("0", Scene.LastEvent("Bag_lost")["Untouchable"]);
        Assert.Equal("10", Scene.LastEvent("LevelStars")["forLoc"]);
        Assert.Equal("1", Scene.LastEvent("Level_lose")["attempt"]);

        // A new StartLevel clears the used-bonus list, so this Bag_lost use is empty, and this win
        // (flag false) adds no second Game_Repeate.
        ApplicationStatistics.StartLevel();
        ApplicationStatistics.WinLevel(1, false, 6, 3, 13, 23);
        Assert.Equal(1, EventNames().Count(name => name == "Game_Repeate"));
        Assert.Equal("", Scene.LastEvent("Bag_lost")["use"]);
        // Counts are kept per level: level 4 has one win and one loss, level 1 no loss, and
        // GetMaxLevel gives 4 although level 1 was won last.
        Assert.Equal(1, ApplicationStatistics.GetWinCount(4));
        Assert.Equal(1, ApplicationStatistics.GetLoseCount(4));
        Assert.Equal(0, ApplicationStatistics.GetLoseCount(1));
        Assert.Equal(4, ApplicationStatistics.GetMaxLevel());
    }

    [Fact]
    public void Each_event_method_stores_and_sends_its_counts()
    {
        ApplicationStatistics.OpenOfferWall();
        ApplicationStatistics.OpenNotEnought("coins");
        ApplicationStatistics.NoMoreLives("menu");
        ApplicationStatistics.ClickBuyUpgrade("tomato");
        ApplicationStatistics.BoughtUpgrade("tomato");
        ApplicationStatistics.ClickBuyBonus("airstrike", "shop");
        ApplicationStatistics.BoughtBonus("airstrike", "shop");
        ApplicationStatistics.ClickBuyContinue(3);
        ApplicationStatistics.BoughtContinue("coins", 3);
        ApplicationStatistics.ClickBuyCoins("pack", "shop");
        ApplicationStatistics.BoughtCoins("pack", "shop");
        ApplicationStatistics.OpenLocation("Stars", 1);
        ApplicationStatistics.RestoreLifes("Coins");
        ApplicationStatistics.RestartLevel("pause", 3);
        ApplicationStatistics.ToggleSound(1);
        ApplicationStatistics.GoToShop("menu");

        Assert.Equal(new[] { "OpenOfferWall", "Shown_popup_not_enought", "Shown_no_more_lives", "Click_buy_upgrade", "Bought_upgrade",
            "Click_buy_bonus", "Bought_bonus", "Click_buy_game_continue", "Bought_game_continue", "Click_buy_coins", "Bought_coins",
            "Open_location", "Restore_lifes", "Restart_level", "Settings_changed_sound", "Go_Shop" }, EventNames());
        // Each kind was sent once, so every countPerSession is 1.
        Assert.All(FlurryBinding.events, e => Assert.Equal("1", e.Value["countPerSession"]));
        // OpenOfferWall, given no level, reports 1; ClickBuyContinue, given 3, reports lvl 4.
        Assert.Equal("1", Scene.LastEvent("OpenOfferWall")["lvl"]);
        Assert.Equal("4", Scene.LastEvent("Click_buy_game_continue")["lvl"]);
        // OpenLocation is given 1 and reports number 2.
        Assert.Equal("2", Scene.LastEvent("Open_location")["number"]);
        Assert.Equal("ON", Scene.LastEvent("Settings_changed_sound")["value"]);
        // Go_Shop carries no lvl parameter.
        Assert.False(Scene.LastEvent("Go_Shop").ContainsKey("lvl"));

        // A second toggle raises the stored count to 2 and reports 0 as OFF.
        ApplicationStatistics.ToggleSound(0);
        Assert.Equal("2", Scene.LastEvent("Settings_changed_sound")["count"]);
        Assert.Equal("OFF", Scene.LastEvent("Settings_changed_sound")["value"]);
    }

    [Fact]
    public void The_first_buy_after_bought_coins_is_reported_once()
    {
        ApplicationStatistics.BoughtUpgrade("tomato");
        ApplicationStatistics.BoughtCoins("pack", "shop");
        ApplicationStatistics.BoughtBonus("airstrike", "shop");
        ApplicationStatistics.BoughtContinue("coins", 0);

        // First_buy_after_purchase follows the first bonus bought after Bought_coins, is not sent
        // for the earlier upgrade, and is not sent again for the continue.
        Assert.Equal(new[] { "Bought_upgrade", "Bought_coins", "Bought_bonus", "First_buy_after_purchase", "Bought_game_continue" }, EventNames());
        Assert.Equal("airstrike", Scene.LastEvent("First_buy_after_purchase")["what"]);
    }

    [Fact]
    public void Counts_are_stored_without_a_flurry_key_and_sent_once_there_is_one()
    {
        string key = APvDZ_Platform.flurry_key;
        // With an empty key the count is stored but nothing is sent; the key is put back before
        // asserting so later tests keep it.
        APvDZ_Platform.flurry_key = string.Empty;
        ApplicationStatistics.GoToShop("menu");
        APvDZ_Platform.flurry_key = key;
        Assert.Empty(FlurryBinding.events);

        ApplicationStatistics.GoToShop("menu");
        // The next send reports count 2, which includes the unsent first event.
        Assert.Equal("2", Scene.LastEvent("Go_Shop")["count"]);
    }

    [Fact]
    public void Clicks_map_menu_and_action_to_their_events()
    {
        ApplicationStatistics.Click(IF_ACTION.SHOP, 0, IF_MENU_ID.MAIN_MENU, 0);
        ApplicationStatistics.Click(IF_ACTION.RESTART, 1, IF_MENU_ID.MAIN_MENU, 0);
        ApplicationStatistics.Click(IF_ACTION.SCORES, 1, IF_MENU_ID.MAIN_MENU, 0);
        ApplicationStatistics.Click(IF_ACTION.SCORES, 0, IF_MENU_ID.LOCATION_SELECT, 0);
        ApplicationStatistics.Click(IF_ACTION.FACEBOOK, 0, IF_MENU_ID.NONE, 0);
        // The last argument is the level index; Pause reports 6 as lvl 7.
        ApplicationStatistics.Click(IF_ACTION.PAUSE, 0, IF_MENU_ID.PAUSE, 6);
        ApplicationStatistics.Click(IF_ACTION.SHOP, 0, IF_MENU_ID.PAUSE, 6);
        ApplicationStatistics.Click(IF_ACTION.SOUND, 0, IF_MENU_ID.PAUSE, 6);

        // Eight clicks give seven events, so not every menu and action pair is reported.
        Assert.Equal(new[] { "Go_from_MainMenu", "Go_from_MainMenu", "FB_connect", "Share", "Pause", "Pause", "Pause" }, EventNames());
        // In the pause menu the PAUSE action is reported as RESUME, while SHOP and SOUND keep
        // their names.
        Assert.Equal(new[] { "RESUME", "SHOP", "SOUND" }, FlurryBinding.events.Where(e => e.Key == "Pause").Select(e => e.Value["button"]));
        Assert.Equal("ACHIEVEMENTS", Scene.LastEvent("Go_from_MainMenu")["button"]);
        Assert.Equal("FACEBOOK", Scene.LastEvent("Share")["way"]);
        Assert.Equal("7", Scene.LastEvent("Pause")["lvl"]);
    }

    [Fact]
    public void Menus_are_kept_for_Go_Out_and_quitting_from_the_main_menu_is_counted()
    {
        // The first call, with QUIT as the second menu, sends Go_from_MainMenu with button QUIT;
        // the second call sends nothing.
        ApplicationStatistics.OpenMenu(IF_MENU_ID.MAIN_MENU, IF_MENU_ID.QUIT, IF_MENU_ID.MAIN_MENU, IF_MENU_ID.NONE);
        ApplicationStatistics.OpenMenu(IF_MENU_ID.LOCATION_SELECT, IF_MENU_ID.NONE, IF_MENU_ID.LOCATION_SELECT, IF_MENU_ID.NONE);
        GameObject statistics = ApplicationStatistics.Instance.gameObject;
        // Resuming sends nothing; pausing sends Go_Out with reason hide, and quitting sends
        // another with reason quit, both carrying way and popup from the menus recorded earlier.
        statistics.SendMessage("OnApplicationPause", false);
        statistics.SendMessage("OnApplicationPause", true);
        statistics.SendMessage("OnApplicationQuit");

        Assert.Equal(new[] { "Go_from_MainMenu", "Go_Out", "Go_Out" }, EventNames());
        Assert.Equal("QUIT", Scene.LastEvent("Go_from_MainMenu")["button"]);
        Assert.Equal("MAIN_MENU", Scene.LastEvent("Go_Out")["way"]);
        Assert.Equal("QUIT", Scene.LastEvent("Go_Out")["popup"]);
        Assert.Equal("hide", FlurryBinding.events[1].Value["reason"]);
        Assert.Equal("quit", Scene.LastEvent("Go_Out")["reason"]);
    }

    [Fact]
    public void OnDestroy_clears_the_session_counts_and_keeps_the_lifetime_ones()
    {
        ApplicationStatistics.GoToShop("menu");
        // A second component does not start a new session, so countPerSession goes on to 2.
        new GameObject("ApplicationStatistics").AddComponent<ApplicationStatistics>();
        ApplicationStatistics.GoToShop("menu");
        Assert.Equal("2", Scene.LastEvent("Go_Shop")["countPerSession"]);

        // Destroying the instance ends the session: the next event comes from a new instance with
        // countPerSession back to 1, while the stored count reaches 3.
        Object.Destroy(ApplicationStatistics.Instance.gameObject);
        ApplicationStatistics.GoToShop("menu");

        Assert.Equal("3", Scene.LastEvent("Go_Shop")["count"]);
        Assert.Equal("1", Scene.LastEvent("Go_Shop")["countPerSession"]);
    }

    [Fact]
    public void The_first_level_start_is_unique_once_and_its_end_is_reported()
    {
        // The first ZeroStart on a device is marked Uniq and later ones Other.
        ApplicationStatistics.ZeroStart("tutorial");
        Assert.Equal("Uniq", Scene.LastEvent("LevelZero_Start")["Count"]);
        ApplicationStatistics.ZeroStart("tutorial");
        Assert.Equal("Other", Scene.LastEvent("LevelZero_Start")["Count"]);

        // ZeroEnd reports the kill count as given and the two flags as Yes and No.
        ApplicationStatistics.ZeroEnd(12, true, false);
        Dictionary<string, string> end = Scene.LastEvent("LevelZero_End");
        Assert.Equal(new[] { "12", "Yes", "No" }, new[] { end["Kill_Enemy"], end["Switch_Tomato"], end["Switch_Corn"] });
    }
}
