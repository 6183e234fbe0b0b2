using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    /// <summary>
    /// Every test starts from a fresh device at location 0, level 3, with the tomato boss. The
    /// asserts below rely on these defaults: for example, a win here unlocks TOMATO.
    /// </summary>
    public ProgressTests()
    {
        Scene.NewDevice();
        GameLogic.locationNumber = 0;
        GameLogic.levelNumber = 3;
        GameLogic.bossType = BOSS_TYPE.TOMATO;
        // The flag is static and outlives a test, so it is cleared here. INVINCIBLE progress
        // depends on it.
        APvDZ_Progress.wasFertilizerDamage = false;
    }

    static float Progress(ACHIEVEMENT achievement)
    {
        return APvDZ_Progress.GetAchievementProgress((int)achievement);
    }

    /// <summary>
    /// Creates count objects carrying T, runs action while they exist, then destroys them. Later
    /// EndLevel calls therefore find none; Fertilizer.GetCount() is 0 afterwards.
    /// </summary>
    static void WithObjects<T>(int count, System.Action action) where T : MonoBehaviour
    {
        List<GameObject> objects = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.AddComponent<T>();
            objects.Add(go);
        }
        action();
        objects.ForEach(UnityEngine.Object.Destroy);
    }

    [Fact]
    public void UnlockAchievement_moves_forward_pays_once_and_is_saved_per_id()
    {
        int coins = Upgrade.GetCoins();

        // Progress only moves forward, so 40 after 50 returns false. Coins are paid only when the
        // achievement is completed, and only once.
        Assert.True(APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.TOMATO, 50));
        Assert.False(APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.TOMATO, 40));
        Assert.Equal(coins, Upgrade.GetCoins());
        Assert.True(APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.TOMATO));
        Assert.False(APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.TOMATO));

        Assert.Equal(coins + CONST.COINS_ACHIEVEMENT[(int)ACHIEVEMENT.TOMATO], Upgrade.GetCoins());
        // TOMATO is listed once, although UnlockAchievement returned true twice for it.
        Assert.Equal(new List<int> { (int)ACHIEVEMENT.TOMATO }, APvDZ_Progress.newAchievements);
        // Progress is also saved under the platform id. TOMATO's id ends in BOEC, and its file
        // name is "boec".
        Assert.Equal(100, new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_BOEC").progress);
        Assert.Equal("boec", APvDZ_Progress.GetAchievementFileName(ACHIEVEMENT.TOMATO));
        Assert.Equal("polkovodec", APvDZ_Progress.GetAchievementFileName(ACHIEVEMENT.POLKAN));

        // Reset clears both the progress read by index and the record saved per id.
        APvDZ_Progress.Reset();
        Assert.Equal(0f, Progress(ACHIEVEMENT.TOMATO));
        Assert.Equal(0, new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_BOEC").progress);
    }

    [Fact]
    public void EndLevel_on_a_win_unlocks_the_boss_and_folds_the_level_counters()
    {
        // NA_POSLEDNEY_SEKYNDE counts stay at 0% until EndLevel folds them in. MASTER_DROBOVIKA
        // shows at once: 1 of 7 = 14.286%.
        APvDZ_Progress.IncParam(ACHIEVEMENT.NA_POSLEDNEY_SEKYNDE);
        APvDZ_Progress.IncParam(ACHIEVEMENT.NA_POSLEDNEY_SEKYNDE);
        APvDZ_Progress.IncParam(ACHIEVEMENT.MASTER_DROBOVIKA);
        Assert.Equal(0f, Progress(ACHIEVEMENT.NA_POSLEDNEY_SEKYNDE));
        Assert.Equal(100f / 7, Progress(ACHIEVEMENT.MASTER_DROBOVIKA), 3);

        // A win against the tomato boss unlocks TOMATO and folds the two pending counts: 2 of 10 =
        // 20%.
        APvDZ_Progress.EndLevel(true, 500);

        Assert.Equal(100f, Progress(ACHIEVEMENT.TOMATO));
        Assert.Equal(20f, Progress(ACHIEVEMENT.NA_POSLEDNEY_SEKYNDE));
        // A second win folds one more: 3 of 10 = 30%, and the saved param is 3.
        APvDZ_Progress.IncParam(ACHIEVEMENT.NA_POSLEDNEY_SEKYNDE);
        APvDZ_Progress.EndLevel(true, 500);
        Assert.Equal(30f, Progress(ACHIEVEMENT.NA_POSLEDNEY_SEKYNDE), 3);
        Assert.Equal(3, new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_NA_POSLEDNEY_SEKYNDE", ACHIEVEMENT_TYPE.GAME, 10).param);
    }

    [Fact]
    public void EndLevel_unlocks_the_guarded_bosses_only_where_they_must_die()
    {
        // With no boss type, CAPTAIN is unlocked at level 9 but not at level 8.
        GameLogic.bossType = BOSS_TYPE.DEFAULT;
        GameLogic.levelNumber = 8;
        APvDZ_Progress.EndLevel(true, 0);
        Assert.Equal(0f, Progress(ACHIEVEMENT.CAPTAIN));

        GameLogic.levelNumber = 9;
        APvDZ_Progress.EndLevel(true, 0);
        Assert.Equal(100f, Progress(ACHIEVEMENT.CAPTAIN));

        // DRACULA is unlocked from the boss type on level 29.
        GameLogic.bossType = BOSS_TYPE.DRACULA;
        GameLogic.levelNumber = 29;
        APvDZ_Progress.EndLevel(true, 0);
        Assert.Equal(100f, Progress(ACHIEVEMENT.DRACULA));
    }

    [Fact]
    public void EndLevel_counts_fertilizers_and_plate_enemies_left()
    {
        // One fertilizer left at the end of a won level completes LAST_HERO.
        WithObjects<Fertilizer>(1, () => APvDZ_Progress.EndLevel(true, 0));
        Assert.Equal(100f, Progress(ACHIEVEMENT.LAST_HERO));

        // Six fertilizers left count one step toward INVINCIBLE: 1 of 75 = 1.333%.
        WithObjects<Fertilizer>(6, () => APvDZ_Progress.EndLevel(true, 0));
        Assert.Equal(100f / 75, Progress(ACHIEVEMENT.INVINCIBLE), 3);

        // After fertilizer damage the step is not counted, so progress stays at 1 of 75.
        APvDZ_Progress.wasFertilizerDamage = true;
        WithObjects<Fertilizer>(6, () => APvDZ_Progress.EndLevel(true, 0));
        Assert.Equal(100f / 75, Progress(ACHIEVEMENT.INVINCIBLE), 3);

        // Four plate enemies left complete CEMETERY.
        WithObjects<PlateEnemy>(4, () => APvDZ_Progress.EndLevel(true, 0));
        Assert.Equal(100f, Progress(ACHIEVEMENT.CEMETERY));
        Assert.Equal(0, Fertilizer.GetCount());
    }

    [Fact]
    public void A_loss_folds_nothing_and_the_counts_wait_for_the_next_win()
    {
        // A lost level folds no counter and unlocks no boss.
        APvDZ_Progress.IncParam(ACHIEVEMENT.CHISTOE_NEBO);
        APvDZ_Progress.EndLevel(false, 0);
        Assert.Equal(0f, Progress(ACHIEVEMENT.CHISTOE_NEBO));
        Assert.Equal(0f, Progress(ACHIEVEMENT.TOMATO));

        // The pending count survives the loss and is folded on the next win: 1 of 5 = 20%.
        GameLogic.bossType = BOSS_TYPE.DEFAULT;
        APvDZ_Progress.EndLevel(true, 0);
        Assert.Equal(20f, Progress(ACHIEVEMENT.CHISTOE_NEBO));
    }

    [Fact]
    public void ResetParam_clears_a_level_count_below_its_threshold_only()
    {
        // ResetParamAll drops the pending SALUT count.
        APvDZ_Progress.IncParam(ACHIEVEMENT.SALUT);
        APvDZ_Progress.ResetParamAll();
        // One count takes BOGATUY_ROGAY to 100%, so ResetParam leaves it. CHISTOE_NEBO at 1 of 5
        // is cleared.
        APvDZ_Progress.IncParam(ACHIEVEMENT.BOGATUY_ROGAY);
        APvDZ_Progress.ResetParam(ACHIEVEMENT.BOGATUY_ROGAY);
        APvDZ_Progress.IncParam(ACHIEVEMENT.CHISTOE_NEBO);
        APvDZ_Progress.ResetParam(ACHIEVEMENT.CHISTOE_NEBO);

        GameLogic.bossType = BOSS_TYPE.DEFAULT;
        APvDZ_Progress.EndLevel(true, 0);

        Assert.Equal(100f, Progress(ACHIEVEMENT.BOGATUY_ROGAY));
        Assert.Equal(0f, Progress(ACHIEVEMENT.CHISTOE_NEBO));
        Assert.Equal(0f, Progress(ACHIEVEMENT.SALUT));
    }

    [Fact]
    public void Completed_achievements_reach_Google_Play_Games_after_sign_in()
    {
        APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.PUMPKIN);
        APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.CUCUMBER, 60);
        // Anything sent before sign-in is dropped, so the list holds only what authenticate
        // pushes. The partial CUCUMBER is not among it.
        PlayGameServices.unlockedAchievements.Clear();

        PlayGameServices.authenticate();

        Assert.Equal(new List<string> { "GPG_ACHIEVEMENT_ID_GRYPPA" }, PlayGameServices.unlockedAchievements);
    }

    [Fact]
    public void An_Amazon_build_reports_progress_and_scores_to_GameCircle()
    {
        // The platform is static, so finally restores it even when an assert fails. NewDevice is
        // needed after each switch for the platform to take effect.
        APvDZ_Platform.current = PLATFORM.AMAZON;
        try
        {
            Scene.NewDevice();
            // GameCircle ids differ from the Google ones, and partial progress (40) is reported as
            // it is.
            Assert.Equal(0f, AGSAchievementsClient.progress["com_apvdz_boec"]);

            APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.TOMATO, 40);
            APvDZ_Progress.AddPoints(700);

            Assert.Equal(40f, AGSAchievementsClient.progress["com_apvdz_boec"]);
            Assert.Equal(700, AGSLeaderboardsClient.scores["zhiab_score"]);
        }
        finally
        {
            APvDZ_Platform.current = PLATFORM.ANDROID;
            Scene.NewDevice();
        }
    }

    [Fact]
    public void Share_flags_are_kept_across_a_reload()
    {
        APvDZ_Progress.PostFacebook(ACHIEVEMENT.KING);
        APvDZ_Progress.PostTwitter(ACHIEVEMENT.DYSON);

        Scene.Restart(typeof(APvDZ_Progress));
        APvDZ_Progress.Init();

        Assert.True(APvDZ_Progress.WasPostedFacebook(ACHIEVEMENT.KING));
        Assert.False(APvDZ_Progress.WasPostedTwitter(ACHIEVEMENT.KING));
        Assert.True(APvDZ_Progress.WasPostedTwitter(ACHIEVEMENT.DYSON));
        APvDZ_Progress.Reset();
        Assert.False(APvDZ_Progress.WasPostedFacebook(ACHIEVEMENT.KING));
    }

    [Fact]
    public void AddPoints_keeps_the_best_score_and_grows_the_total_by_the_improvement()
    {
        // Best scores are kept per location and level. A lower score (1000 after 1200) is refused,
        // and the total grows only by the improvement: 1200 + 300 + 400 = 1900.
        Assert.False(APvDZ_Progress.WasPlayed(0, 3));
        APvDZ_Progress.SetPlayed(0, 3);
        Assert.True(APvDZ_Progress.WasPlayed(0, 3));

        Assert.True(APvDZ_Progress.AddPoints(1200));
        Assert.False(APvDZ_Progress.AddPoints(1000));
        Assert.True(APvDZ_Progress.AddPoints(1500));
        GameLogic.levelNumber = 4;
        APvDZ_Progress.AddPoints(400);

        Assert.Equal(1500, APvDZ_Progress.GetLevelPoints(0, 3));
        Assert.Equal(1900, APvDZ_Progress.GetPoints());
        Assert.Equal(1900, PlayGameServices.scores["GPG_LEADERBOARD_ID"]);
        Assert.Equal(400, APvDZ_Progress.GetLevelPoints());
        // 1500 earns 2 stars on level 3, while 400 earns none on level 4.
        Assert.Equal(2, APvDZ_Progress.GetLevelStars(0, 3));
        Assert.Equal(0, APvDZ_Progress.GetLevelStars(0, 4));
        Assert.Equal(2, APvDZ_Progress.GetLocationStars(0));
        Assert.Equal(2, APvDZ_Progress.GetStarCount());
        // Levels listed in COMPLEXITY_IGNORE_LEVELS report complexity 0.
        GameLogic.levelLocationNumber = CONST.COMPLEXITY_IGNORE_LEVELS[0];
        Assert.Equal(0, APvDZ_Progress.complexity);
    }

    [Fact]
    public void Replaying_the_last_level_after_a_score_logs_the_location_win()
    {
        GameLogic.locationNumber = 1;
        GameLogic.levelNumber = 29;
        FlurryBinding.events.Clear();

        // The first score on this level logs nothing. Scoring it again logs the win with the
        // location shown one-based (2).
        APvDZ_Progress.AddPoints(100);
        Assert.Empty(FlurryBinding.events);
        APvDZ_Progress.AddPoints(50);

        Assert.Equal("Game_win_location_2", Assert.Single(FlurryBinding.events).Key);
    }
}
