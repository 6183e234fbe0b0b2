/*
 * Tests the static Upgrade store of coins, medals, lives, upgrade levels, gadgets, bonuses and
 * location unlocks, which it saves to PlayerPrefs along with a hash. Each test starts on a fresh
 * device, and Scene.Restart reloads the store from the saved values to show what a later launch
 * would read back.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class UpgradeTests
{
    public UpgradeTests()
    {
        Scene.NewDevice();
        // A fixed location and level make level-based results predictable, such as lvl 5 and the
        // sale count.
        GameLogic.locationNumber = 0;
        GameLogic.levelLocationNumber = 4;
    }

    [Fact]
    public void The_wallet_adds_and_spends_and_refuses_to_overspend()
    {
        int told = -1;
        // The callback receives the new balance after each change.
        Upgrade.onChangeCoins = value => told = value;

        Upgrade.AddCoins(100);
        Assert.Equal(100, told);
        // An overspend returns false and leaves the balance as it was.
        Assert.False(Upgrade.SpendCoins(150));
        Assert.Equal(100, Upgrade.GetCoins());
        Assert.True(Upgrade.SpendCoins(30));
        Assert.Equal(70, told);

        // A fresh device holds 2 medals, so adding 3 gives 5: spending 6 is refused and spending 5
        // empties the wallet.
        Upgrade.AddMedals(3);
        Assert.False(Upgrade.SpendMedals(6));
        Assert.True(Upgrade.SpendMedals(5));
        Assert.Equal(0, Upgrade.GetMedals());
        Assert.Equal(70, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void Coins_whose_hash_no_longer_verifies_read_as_zero_and_are_saved()
    {
        Upgrade.AddCoins(100);
        int told = -1;
        Upgrade.onChangeCoins = value => told = value;

        // Writing the private field directly skips the store's own bookkeeping; the next read
        // returns 0, tells the callback 0 and saves 0.
        typeof(Upgrade).GetField("__coins", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 5000 ^ 149521);

        Assert.Equal(0, Upgrade.GetCoins());
        Assert.Equal(0, told);
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void A_save_holding_521149_medals_loads_as_zero_medals()
    {
        PlayerPrefs.SetInt("medals", 521149);

        // Restart reloads Upgrade from the value written straight to PlayerPrefs, and the load
        // saves 0 medals back.
        Scene.Restart(typeof(Upgrade));

        Assert.Equal(0, Upgrade.GetMedals());
        Assert.Equal(0, PlayerPrefs.GetInt("medals"));
    }

    [Fact]
    public void Lives_are_spent_and_restored_against_the_refill_time()
    {
        // Filling lives reports method Coins, while UnSpendLife with true below reports Video.
        Upgrade.SetMaxLifes();
        Assert.Equal("Coins", Scene.LastEvent("Restore_lifes")["method"]);
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes());

        Upgrade.SpendLife();
        Upgrade.SpendLife();
        Assert.Equal(CONST.MAX_LIFE_COUNT - 2, Upgrade.GetLifes());
        // After two spends the wait for the next life starts just under 1800 seconds.
        Assert.InRange(Upgrade.GetNextSeconds(), 1790, 1800);
        Assert.InRange(Upgrade.GL(), 59.9f, 60f);

        Upgrade.UnSpendLife();
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, Upgrade.GetLifes());
        // Restoring 5 from one below the maximum stops at the maximum and sets maxLifesTime to
        // about now.
        Upgrade.UnSpendLife(5, true);
        Assert.Equal("Video", Scene.LastEvent("Restore_lifes")["method"]);
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes());
        Assert.InRange(Upgrade.maxLifesTime, DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow);
    }

    [Fact]
    public void Beyond_all_lives_the_wait_runs_until_one_life_is_back()
    {
        // Two spends past the stock leave lives at 0, and the wait is three 1800-second periods,
        // 5400 s, less a few seconds of test time.
        for (int i = 0; i < CONST.MAX_LIFE_COUNT + 2; i++)
        {
            Upgrade.SpendLife();
        }

        Assert.Equal(0, Upgrade.GetLifes());
        Assert.InRange(Upgrade.GetNextSeconds(), 3 * 30 * 60 - 10, 3 * 30 * 60);
    }

    [Fact]
    public void Upgrades_read_max_on_trial_and_report_the_POLKAN_share()
    {
        Upgrade.SetValue(UPGRADE_ENTITY.TOMATO, 1);
        Assert.Equal(1, Upgrade.GetValue(UPGRADE_ENTITY.TOMATO));

        // With tempUpgrade on an entity, or ALL with locationNumber -1, GetValue reports
        // CONST.MAX_LEVEL whatever was saved.
        Upgrade.tempUpgrade = UPGRADE_ENTITY.TOMATO;
        Assert.Equal(CONST.MAX_LEVEL, Upgrade.GetValue(UPGRADE_ENTITY.TOMATO));
        Upgrade.tempUpgrade = UPGRADE_ENTITY.ALL;
        GameLogic.locationNumber = -1;
        Assert.Equal(CONST.MAX_LEVEL, Upgrade.GetValue(UPGRADE_ENTITY.PUMPKIN));
        GameLogic.locationNumber = 0;

        Upgrade.SetValue(UPGRADE_ENTITY.TOMATO, 2);
        Upgrade.SetValue(UPGRADE_ENTITY.PUMPKIN, 2);
        Upgrade.SetValue(UPGRADE_ENTITY.CORN, 2);
        Upgrade.SetValue(UPGRADE_ENTITY.GARDEN, 2);
        // Setting these four entities to 2 puts POLKAN progress at 50.
        Assert.Equal(50f, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.POLKAN));
    }

    [Fact]
    public void Gadgets_are_taken_counted_and_reset_when_their_form_does_not_verify()
    {
        Upgrade.TakeGadget(UPGRADE_ENTITY.PUMPKIN);
        Assert.True(Upgrade.IsGadget(UPGRADE_ENTITY.PUMPKIN));
        Assert.False(Upgrade.IsGadget(UPGRADE_ENTITY.TOMATO));
        Assert.Equal(1, Upgrade.CountGadgetTaken());
        // Taking one of the seven gadgets leaves 6 not taken.
        Assert.Equal(6, Upgrade.CountGadgetNotTaken());

        for (int i = 0; i < 7; i++)
        {
            Upgrade.TakeGadget((UPGRADE_ENTITY)i);
        }
        Assert.True(Upgrade.AllGadgetTaken());
        Upgrade.TakeGadget(UPGRADE_ENTITY.GARDEN);
        Assert.False(Upgrade.AllGadgetTaken());

        // The saved string is flags, a dash and an MD5 hash; here the hash is of other flags, so
        // the next read resets every flag and saves all zeros.
        PlayerPrefs.SetString("gadget", "11111110-" + Upgrade.GetMd5Hash("00000000"));
        Assert.Equal(0, Upgrade.CountGadgetTaken());
        Assert.StartsWith("00000000-", PlayerPrefs.GetString("gadget"));
    }

    [Fact]
    public void Bonuses_are_added_and_used_and_a_use_is_counted()
    {
        Assert.False(Upgrade.UseSpec(0));
        Upgrade.AddSpec(0, 1);
        Assert.Equal(0, Upgrade.GetSpec(0));
        Assert.False(Upgrade.UseSpec(0));

        Upgrade.AddSpec(0, 2);
        // StartLevel comes before the use so that the Bonus_use event carries the level, index 4
        // reported as 5.
        ApplicationStatistics.StartLevel();
        Assert.True(Upgrade.UseSpec(0));

        Assert.Equal(1, Upgrade.GetSpec(0));
        Assert.Equal("5", Scene.LastEvent("Bonus_use_Airstrike")["lvl"]);
    }

    [Fact]
    public void The_shop_counts_what_the_coins_can_buy()
    {
        Upgrade.AddSpec(0, 1);
        Assert.Equal(1, Upgrade.GetShopEnabledSpecCount(300));
        Upgrade.AddSpec(1, 1);
        Upgrade.AddSpec(2, 1);
        Assert.Equal(7, Upgrade.GetShopEnabledSpecCount(1000));

        Upgrade.SetValue(UPGRADE_ENTITY.TOMATO, 0);
        Upgrade.SetValue(UPGRADE_ENTITY.PUMPKIN, 1);
        Upgrade.SetValue(UPGRADE_ENTITY.CORN, 2);
        Assert.Equal(2, Upgrade.GetShopEnabledPlantCount(700));
        Assert.Equal(3, Upgrade.GetShopEnabledPlantCount(2000));
        // A points_0_<level> key holds saved points; setting one for level 2 lets a fourth plant
        // count at 2000 coins.
        PlayerPrefs.SetInt("points_0_2", 100);
        Assert.Equal(4, Upgrade.GetShopEnabledPlantCount(2000));
        Upgrade.AddDamage();
        Assert.True(Upgrade.IsAddDamage());
        // After AddDamage the total at 2000 coins is 10, written as 3 plus the 7 bonuses counted
        // above.
        Assert.Equal(3 + 7, Upgrade.GetShopEnabledCount(2000));
    }

    [Fact]
    public void The_sale_count_adds_discounts_double_coins_and_level_offers()
    {
        // A fresh device counts one sale, and doubleCoins removes it.
        Assert.Equal(1, Upgrade.GetSaleCount());
        Upgrade.doubleCoins = true;
        Assert.Equal(0, Upgrade.GetSaleCount());

        Discount.list = new Discount[2];
        PlayerPrefs.SetInt("points_0_2", 100);
        PlayerPrefs.SetInt("points_0_12", 100);
        PlayerPrefs.SetInt("points_0_23", 100);
        GameLogic.levelLocationNumber = 16;
        try
        {
            // Two discounts, points on three levels and level 16 give 4; the finally clears
            // Discount.list so it does not carry into other tests.
            Assert.Equal(4, Upgrade.GetSaleCount());
        }
        finally
        {
            Discount.list = null;
        }
    }

    [Fact]
    public void Locations_open_one_after_another_and_by_stars()
    {
        Assert.True(Upgrade.WasLocationUnlocked(0));
        Assert.False(Upgrade.WasLocationUnlocked(1));

        // UnlockNextLocation returns the index it opened, and its report numbers locations from 1.
        Assert.Equal(1, Upgrade.UnlockNextLocation(false));
        Assert.Equal("Coins", Scene.LastEvent("Open_location")["method"]);
        Assert.Equal("2", Scene.LastEvent("Open_location")["number"]);
        Assert.Equal(2, Upgrade.UnlockNextLocation(true));
        Assert.True(Upgrade.WasLocationUnlocked(2));

        // WasUnlocked is a flag of its own, apart from the location unlocks, and Unlock sets it.
        Assert.False(Upgrade.WasUnlocked());
        Upgrade.Unlock();
        Assert.True(Upgrade.WasUnlocked());
    }

    [Fact]
    public void CheckUnlock_opens_the_locations_whose_star_price_is_met()
    {
        // Points on levels 0 to 14 of location 0 meet location 1's star price but not location
        // 2's, and the unlock is reported with method Stars.
        for (int level = 0; level < 15; level++)
        {
            PlayerPrefs.SetInt("points_0_" + level, 5000);
        }

        Upgrade.CheckUnlock();

        Assert.True(Upgrade.WasLocationUnlocked(1));
        Assert.False(Upgrade.WasLocationUnlocked(2));
        Assert.Equal("Stars", Scene.LastEvent("Open_location")["method"]);
    }

    [Fact]
    public void A_save_loads_as_it_was_unless_it_was_changed_without_its_hash()
    {
        // A fresh device starts with 2 medals and a saved hash.
        Assert.Equal(2, Upgrade.GetMedals());
        Assert.True(PlayerPrefs.HasKey("hash"));

        Upgrade.AddCoins(50);
        // After a normal change, Restart reloads the values as saved.
        Scene.Restart(typeof(Upgrade));
        Assert.Equal(50, Upgrade.GetCoins());
        Assert.Equal(2, Upgrade.GetMedals());

        // Writing coins directly while the saved hash stays as it was makes the next load drop
        // coins, medals and bonus stock to 0.
        PlayerPrefs.SetInt("coins", 5000);
        Scene.Restart(typeof(Upgrade));
        Assert.Equal(0, Upgrade.GetCoins());
        Assert.Equal(0, Upgrade.GetMedals());
        Assert.Equal(0, Upgrade.GetSpec(0));
    }
}
