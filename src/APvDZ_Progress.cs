/*
 * Keeps the game's persistent progress in UnityEngine.PlayerPrefs: a static table of 32
 * achievements, best scores per level, a running score total and star counts derived from them.
 * Init must run first, since the achievement methods index the _achievements array it builds; it
 * also starts the platform leaderboard, analytics and ad services. During a level IncParam counts
 * events into levelParam, and EndLevel folds those counts into progress through UnlockAchievement.
 * UnlockAchievement saves, grants coins and calls ReportAndSave to push the state to the platform
 * service. AddPoints keeps each level's best score and keeps the total in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class APvDZ_Progress {

    /// <summary>
    /// Prepended to each achievement's PlayerPrefs keys; the level score keys below do not use it.
    /// </summary>
    public static string PREFIX_KEY = "ap_apvdz_";

    /// <summary>
    /// Indexed by the integer value of an ACHIEVEMENT and null until Init builds it, so the
    /// accessors below fail if called earlier.
    /// </summary>
    static APvDZ_Achievement[] _achievements = null;

    /// <summary>
    /// Takes a raw index rather than an ACHIEVEMENT and narrows the stored double to float.
    /// </summary>
    public static float GetAchievementProgress(int id) {
        return (float)_achievements[id].progress;
    }
	
    public static bool WasPostedFacebook(ACHIEVEMENT achievement) {
        return _achievements[(int)achievement].facebook;
    }

    /// <summary>
    /// Sets the flag and writes every field of the entry at once, so the flag survives restarts
    /// until Reset clears it.
    /// </summary>
    public static void PostFacebook(ACHIEVEMENT achievement) {
        APvDZ_Achievement a = _achievements[(int)achievement];
        a.facebook = true;
        a.Save();
    }

    public static bool WasPostedTwitter(ACHIEVEMENT achievement) {
        return _achievements[(int)achievement].twitter;
    }

    public static void PostTwitter(ACHIEVEMENT achievement) {
        APvDZ_Achievement a = _achievements[(int)achievement];
        a.twitter = true;
        a.Save();
    }

    /// <summary>
    /// Holds 32 names in the same order as the tables built by Init, so an ACHIEVEMENT value
    /// indexes both.
    /// </summary>
    static string[] _achievementFileName = new string[] {
                                                         "boec", "gryppa", "otryad", "armia", "demobilizacia", "borodino", "nokaut", "posledniyboy",
                                                         "ohotniknavampirov", "speshka", "masterdrobovika", "lavina", "bogatuyyrogay", "popolnenie",
                                                         "naposledneysekynde", "chistoenebo", "bogopodobnuy", "posledniygeroy", "nepobedimuy",
                                                         "lynnayapohodka", "perereglianny", "dosvidaniyamerry", "krytoepike", "otrava", "klabische",
                                                         "triller", "salut",
                                                         "ledushki", "oglyshenisieden", "gordunya", "fitil", "polkovodec"
    };

    public static string GetAchievementFileName(ACHIEVEMENT id) {
        return _achievementFileName[(int)id];
    }

    /// <summary>
    /// False on the first launch, when Init records the MoPubWasFirst key, and true on later
    /// launches.
    /// </summary>
    public static bool showMoPub = true;

    public static void Init() {
        Debug.Log("Init progress");
        
        // Achievements
        if (_achievements == null) {
            // The table is built only once. On Android the ids are used as given; elsewhere each
            // is APvDZ_Platform.prefix, a dot and a short name. One-argument entries are INSTANT,
            // and the others carry a LEVEL or GAME type plus the count at which they reach 100
            // percent.
            if (APvDZ_Platform.current == PLATFORM.ANDROID) {
                _achievements = new APvDZ_Achievement[] {
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_BOEC"),        // BOEC
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_GRYPPA"),        // GRYPPA
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_OTRYAD"),        // OTRYAD
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_ARMIA"),        // ARMIA
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_DEMOBILIZACIA"),        // DEMOBILIZACIA
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_BORODINO"),        // BORODINO
                    new APvDZ_Achievement("XXXXXXXXXXXXXXXXXA"),        // NOKAUT
                    new APvDZ_Achievement("XXXXXXXXXXXXXXXXXB"),        // POSLEDNIY_BOY
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_OHOTNIK_NA_VAMPIROV"),        // OHOTNIK_NA_VAMPIROV
                    new APvDZ_Achievement("XXXXXXXXXXXXXXXXXC", ACHIEVEMENT_TYPE.LEVEL, 30),    // SPESHKA
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_MASTER_DROBOVIKA", ACHIEVEMENT_TYPE.LEVEL, 7),     // MASTER_DROBOVIKA
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_LAVINA", ACHIEVEMENT_TYPE.LEVEL, 5),     // LAVINA
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_BOGATUY_ROGAY", ACHIEVEMENT_TYPE.LEVEL, 1),     // BOGATUY_ROGAY
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_POPOLNENIE", ACHIEVEMENT_TYPE.LEVEL, 3),     // POPOLNENIE
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_NA_POSLEDNEY_SEKYNDE", ACHIEVEMENT_TYPE.GAME, 10),   // NA_POSLEDNEY_SEKYNDE
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_CHISTOE_NEBO", ACHIEVEMENT_TYPE.GAME, 5),    // CHISTOE_NEBO
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_BOGOPODOBNY", ACHIEVEMENT_TYPE.GAME, 15),   // BOGOPODOBNY
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_POSLEDNIY_GEROY"),        // POSLEDNIY_GEROY
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_NEPOBEDIMY", ACHIEVEMENT_TYPE.GAME, 75),   // NEPOBEDIMY
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_LUNNOE_HODJENIE", ACHIEVEMENT_TYPE.GAME, 15),   // LUNNOE_HODJENIE
                    new APvDZ_Achievement("XXXXXXXXXXXXXXXXXD", ACHIEVEMENT_TYPE.GAME, 5),    // PERE_REGLIANNY
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_DO_SVIDANIA_MERRY", ACHIEVEMENT_TYPE.GAME, 30),   // DO_SVIDANIA_MERRY
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_KRITOE_PIKE", ACHIEVEMENT_TYPE.GAME, 10),   // KRITOE_PIKE
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_OTRAVA", ACHIEVEMENT_TYPE.LEVEL, 10),    // OTRAVA
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_KLABISCHE", ACHIEVEMENT_TYPE.LEVEL, 1),     // KLABISCHE
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_TRILLER", ACHIEVEMENT_TYPE.GAME, 10),   // TRILLER
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_SALUT", ACHIEVEMENT_TYPE.GAME, 5),    // SALUT
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_LEDUSHKI", ACHIEVEMENT_TYPE.GAME, 1),  // LEDUSHKI
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_OGLYSHENI_SIEDEN", ACHIEVEMENT_TYPE.GAME, 1),  // OGLYSHENI_SIEDEN
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_GORDUNYA", ACHIEVEMENT_TYPE.GAME, 3),  // GORDUNYA
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_FITIL", ACHIEVEMENT_TYPE.GAME, 5),   // FITIL
                    new APvDZ_Achievement("GPG_ACHIEVEMENT_ID_POLKOVODEC")         // POLKOVODEC
                };
            } else {
                // Same order, types and thresholds as the Android table, so an index refers to the
                // same entry on every platform.
                _achievements = new APvDZ_Achievement[] {
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".boec"),
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".gryppa"),
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".otryad"),
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".armia"),
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".demobilizacia"),
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".borodino"),
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".nokaut"),
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".posledniyboy"),
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".ohotniknavampirov"),
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".speshka",           ACHIEVEMENT_TYPE.LEVEL, 30),    // SPESHKA
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".masterdrobovika",   ACHIEVEMENT_TYPE.LEVEL, 7),     // MASTER_DROBOVIKA
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".lavina",            ACHIEVEMENT_TYPE.LEVEL, 5),     // LAVINA
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".bogatuyyrogay",     ACHIEVEMENT_TYPE.LEVEL, 1),     // BOGATUY_ROGAY
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".popolnenie",        ACHIEVEMENT_TYPE.LEVEL, 3),     // POPOLNENIE
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".naposledneysekynde",ACHIEVEMENT_TYPE.GAME, 10),   // NA_POSLEDNEY_SEKYNDE
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".chistoenebo",       ACHIEVEMENT_TYPE.GAME, 5),    // CHISTOE_NEBO
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".bogopodobnuy",      ACHIEVEMENT_TYPE.GAME, 15),   // BOGOPODOBNY
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".posledniygeroy"),        // POSLEDNIY_GEROY
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".nepobedimuy",       ACHIEVEMENT_TYPE.GAME, 75),   // NEPOBEDIMY
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".lynnayapohodka",    ACHIEVEMENT_TYPE.GAME, 15),   // LUNNOE_HODJENIE
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".perereglianny",     ACHIEVEMENT_TYPE.GAME, 5),    // PERE_REGLIANNY
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".dosvidaniyamerry",  ACHIEVEMENT_TYPE.GAME, 30),   // DO_SVIDANIA_MERRY
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".krytoepike",        ACHIEVEMENT_TYPE.GAME, 10),   // KRITOE_PIKE
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".otrava",            ACHIEVEMENT_TYPE.LEVEL, 10),    // OTRAVA
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".klabische",         ACHIEVEMENT_TYPE.LEVEL, 1),     // KLABISCHE
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".triller",           ACHIEVEMENT_TYPE.GAME, 10),   // TRILLER
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".salut",             ACHIEVEMENT_TYPE.GAME, 5),    // SALUT
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".ledushki",          ACHIEVEMENT_TYPE.GAME, 1),  // LEDUSHKI
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".oglyshenisieden",   ACHIEVEMENT_TYPE.GAME, 1),  // OGLYSHENI_SIEDEN
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".gordunya",          ACHIEVEMENT_TYPE.GAME, 3),  // GORDUNYA
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".fitil",             ACHIEVEMENT_TYPE.GAME, 5),    // FITIL
                    new APvDZ_Achievement(APvDZ_Platform.prefix + ".polkovodec")        // POLKOVODEC
                };
            }
        }
        
        // GameCenter
        if (APvDZ_Platform.isGameCenter) {
            switch (APvDZ_Platform.current) {
                case PLATFORM.ANDROID:
                    // Reports all stored progress whenever sign-in succeeds, and starts sign-in
                    // only when no session is active.
                    GPGManager.authenticationSucceededEvent += param => ReportAndSave();
                    if (!PlayGameServices.isSignedIn()) {
                        PlayGameServices.authenticate();
                    }
                    break;
                    
                case PLATFORM.AMAZON:
                    // Creates a GameObject carrying GameCircleManager. Once the service is ready,
                    // popups are shown at the top centre and stored progress is reported.
                    new GameObject("GameCircleManager").AddComponent<GameCircleManager>();
                    AGSClient.ServiceReadyEvent += delegate {
                        AGSClient.SetPopUpEnabled(true);
                        AGSClient.SetPopUpLocation(GameCirclePopupLocation.TOP_CENTER);
                        ReportAndSave();
                    };
                    // A failed start is not handled here; ReportAndSave and AddPoints check
                    // IsServiceReady and skip reporting until the service is up.
                    AGSClient.ServiceNotReadyEvent += error => {
                    };
                    AGSClient.Init(true, true, false);
                    break;
            }
        }

        // Analytics starts only when an account id is configured.
        if (!string.IsNullOrEmpty(APvDZ_Platform.google_accountid)) {
            GoogleAnalytics.Init(APvDZ_Platform.google_accountid, GoogleAnalytics.LogLevel.NONE, 30);
        }

        if (!string.IsNullOrEmpty(APvDZ_Platform.tapjoyAppId)) {
            // Points credited by the offer service go straight to Upgrade.AddCoins.
            TapjoyOffers.Instance.Init(APvDZ_Platform.tapjoyAppId, APvDZ_Platform.tapjoyAppSecret, result => Debug.Log("Tapjoy init " + (result ? "SUCCESS" : "FAILED")), points => Upgrade.AddCoins(points), false);
        }

        // On launches after the first, full-screen ads are requested and, when an app id is set,
        // Chartboost is set up.
        if (UnityEngine.PlayerPrefs.HasKey("MoPubWasFirst")) {
            showMoPub = true;
            MoPubAd.ShowFullScreen(result => Debug.Log("MoPubAd.ShowFullScreen " + result), true);
            AdsSdk.ShowFullScreen(result => Debug.Log("AdsSdk.ShowFullScreen " + result), true);
            
            if (!string.IsNullOrEmpty(APvDZ_Platform.chartboostAppId)) {
                // Chartboost
                ChartboostAndroid.init(APvDZ_Platform.chartboostAppId, APvDZ_Platform.chartboostAppSignature, true);
                // When the LevelComplete interstitial finishes, MoPubAd._dt is set three minutes
                // after the current UTC time.
                ChartboostAndroidManager.didFinishInterstitialEvent += (location, reason) => {
                    if (location == "LevelComplete") {
                        MoPubAd._dt = DateTime.UtcNow.AddMinutes(3);
                    }
                };
                ChartboostAndroid.setImpressionsUseActivities(true);
                // Caches the LevelComplete interstitial ahead of use and shows the Startup one
                // now.
                ChartboostAndroid.cacheInterstitial("LevelComplete");
                ChartboostAndroid.showInterstitial("Startup");
            }
        } else {
            showMoPub = false;
            // Writing and saving the key at once makes the next launch take the other branch.
            UnityEngine.PlayerPrefs.SetInt("MoPubWasFirst", 1);
            UnityEngine.PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Only pushes state to the platform service and writes nothing to PlayerPrefs. On Android it
    /// unlocks achievements at 100 percent or more. On AMAZON, once the service is ready, it sends
    /// every entry's current percentage, with dots in the id replaced by underscores.
    /// </summary>
    public static void ReportAndSave() {
        if (APvDZ_Platform.isGameCenter) {
            switch (APvDZ_Platform.current) {
                case PLATFORM.ANDROID:
                    foreach (APvDZ_Achievement a in _achievements) {
                        if (a.progress >= 100) {
                            PlayGameServices.unlockAchievement(a.id, true);
                        }
                    }
                    break;
                    
                case PLATFORM.AMAZON:
                    if (AGSClient.IsServiceReady()) {
                        foreach (APvDZ_Achievement a in _achievements) {
                            AGSAchievementsClient.UpdateAchievementProgress(a.id.Replace(".", "_"), (float)a.progress, 0);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Shorthand for a full unlock at 100 percent.
    /// </summary>
    public static bool UnlockAchievement(ACHIEVEMENT achievement) {
        return UnlockAchievement(achievement, 100);
    }

    /// <summary>
    /// Progress only moves forward. A value no greater than the stored one, or any value once the
    /// stored one reaches 100, changes nothing and returns false. Example: stored 40, a call with
    /// 60 saves 60 and returns true, and a second call with 60 returns false.
    /// </summary>
    public static bool UnlockAchievement(ACHIEVEMENT achievement, float progress) {
        Debug.Log("UnlockAchievement " + achievement + " " + progress);
        
        int id = (int)achievement;
        bool result = false;
        if ((progress > _achievements[id].progress) && (_achievements[id].progress < 100)) {
            // A new value of 99 or more grants the CONST.COINS_ACHIEVEMENT reward for this index
            // and records the index in newAchievements.
            if (progress >= 99) {
                Upgrade.AddCoins(CONST.COINS_ACHIEVEMENT[(int)achievement]);
                newAchievements.Add(id);
                Debug.Log("newAchievements.Add " + achievement);
            }
            _achievements[id].progress = progress;
            _achievements[id].wasReported = true;
            _achievements[id].Save();
            result = true;
            // Each accepted update is pushed to the platform service right away.
            ReportAndSave();
        }
        
        return result;
    }

    /// <summary>
    /// Filled by UnlockAchievement with the indices that reached 99 or more; kept in memory only.
    /// </summary>
    public static List<int> newAchievements = new List<int>();

    /// <summary>
    /// Clears progress and share flags and saves every entry. param and levelParam are left alone,
    /// so Save writes the old param back.
    /// </summary>
    public static void Reset() {
        foreach (APvDZ_Achievement a in _achievements) {
            a.progress = 0;
            a.wasReported = false;
            a.facebook = false;
            a.twitter = false;
            a.Save();
        }
    }

    /// <summary>
    /// Read by EndLevel: a win with a Fertilizer count of 6 counts toward INVINCIBLE only while
    /// this is false.
    /// </summary>
    public static bool wasFertilizerDamage = false;

    /// <summary>
    /// Reads the levelParam counts gathered by IncParam during the level. On a loss nothing
    /// changes, so levelParam keeps its counts until ResetParam or ResetParamAll clears them.
    /// </summary>
    public static void EndLevel(bool win, int points) {
        if (win) {
            // TOMATO, PUMPKIN, CUCUMBER and CORN unlock on any win. The other bosses unlock only
            // where CONST.MUST_BOSS_DIE holds for the current location and level.
            switch (GameLogic.bossType) {
                case BOSS_TYPE.TOMATO:
                    UnlockAchievement(ACHIEVEMENT.TOMATO);
                    break;
                case BOSS_TYPE.PUMPKIN:
                    UnlockAchievement(ACHIEVEMENT.PUMPKIN);
                    break;
                case BOSS_TYPE.CUCUMBER:
                    UnlockAchievement(ACHIEVEMENT.CUCUMBER);
                    break;
                case BOSS_TYPE.CORN:
                    UnlockAchievement(ACHIEVEMENT.CORN);
                    break;
                case BOSS_TYPE.DEFAULT:
                    if (CONST.MUST_BOSS_DIE(BOSS_TYPE.DEFAULT, GameLogic.locationNumber, GameLogic.levelNumber)) {
                        UnlockAchievement(ACHIEVEMENT.CAPTAIN);
                    }
                    break;
                case BOSS_TYPE.ZOMBOPOLEON:
                    if (CONST.MUST_BOSS_DIE(BOSS_TYPE.ZOMBOPOLEON, GameLogic.locationNumber, GameLogic.levelNumber)) {
                        UnlockAchievement(ACHIEVEMENT.ZOMBOPOLEON);
                    }
                    break;
                case BOSS_TYPE.DYSON:
                    if (CONST.MUST_BOSS_DIE(BOSS_TYPE.DYSON, GameLogic.locationNumber, GameLogic.levelNumber)) {
                        UnlockAchievement(ACHIEVEMENT.DYSON);
                    }
                    break;
                case BOSS_TYPE.KING:
                    if (CONST.MUST_BOSS_DIE(BOSS_TYPE.KING, GameLogic.locationNumber, GameLogic.levelNumber)) {
                        UnlockAchievement(ACHIEVEMENT.KING);
                    }
                    break;
                case BOSS_TYPE.DRACULA:
                    if (CONST.MUST_BOSS_DIE(BOSS_TYPE.DRACULA, GameLogic.locationNumber, GameLogic.levelNumber)) {
                        UnlockAchievement(ACHIEVEMENT.DRACULA);
                    }
                    break;
            }
            // A Fertilizer count of 1 unlocks LAST_HERO. A count of 6 with no damage flagged adds
            // one INVINCIBLE event, which the loop below folds in.
            if (Fertilizer.GetCount() == 1) {
                UnlockAchievement(ACHIEVEMENT.LAST_HERO);
            } else if ((Fertilizer.GetCount() == 6) && !wasFertilizerDamage) {
                IncParam(ACHIEVEMENT.INVINCIBLE);
            }
            // A PlateEnemy count of 4 or more adds one CEMETERY event before the loop turns counts
            // into progress.
            if (PlateEnemy.GetCount() >= 4) {
                IncParam(ACHIEVEMENT.CEMETERY);
            }
        }
        // 32 is the size of the achievement table, so i covers every entry and the cast back to
        // ACHIEVEMENT matches its index.
        for (int i = 0; i < 32; i++) {
            APvDZ_Achievement achievement = _achievements[i];
            if (win) {
                if (achievement.type == ACHIEVEMENT_TYPE.GAME) {
                    // GAME entries accumulate across levels. Example: criticalParam 10, param 3
                    // and levelParam 2 give param 5 and 100*5/10f = 50 percent. 100*param is
                    // computed as an integer before the float division.
                    achievement.param += achievement.levelParam;
                    if (achievement.progress < 100) {
                        float progress = Mathf.Min(100 * achievement.param / (float)achievement.criticalParam, 100);
                        UnlockAchievement((ACHIEVEMENT)i, progress);
                    }
                } else if (achievement.type == ACHIEVEMENT_TYPE.LEVEL && achievement.progress < 100) {
                    // LEVEL entries count this level only: criticalParam 7 with levelParam 4 gives
                    // 57.14 percent, and 9 of 7 is capped at 100 by Mathf.Min.
                    float progress = Mathf.Min(100 * achievement.levelParam / (float)achievement.criticalParam, 100);
                    UnlockAchievement((ACHIEVEMENT)i, progress);
                }
                // Every entry is cleared and saved on a win; param, not levelParam, is what
                // carries over.
                achievement.levelParam = 0;
                achievement.Save();
            }
        }
    }

    /// <summary>
    /// Adds one event for the current level. LEVEL entries below 100 percent are raised at once,
    /// and GAME entries only log the projected value until EndLevel commits it. INSTANT entries
    /// just gain the count.
    /// </summary>
    public static void IncParam(ACHIEVEMENT achievement) {
        APvDZ_Achievement a = _achievements[(int)achievement];
        a.levelParam++;
        switch (a.type) {
            case ACHIEVEMENT_TYPE.GAME:
                if (a.progress < 100) {
                    // Example: param 10, levelParam 5 and criticalParam 75 give 100*15/75 = 20
                    // percent.
                    float result = Mathf.Min(100 * (a.levelParam + a.param) / (float)a.criticalParam, 100);
                    Debug.Log("Fake " + achievement + " " + result);
                }
                break;

            case ACHIEVEMENT_TYPE.LEVEL:
                if (a.progress < 100) {
                    float result = Mathf.Min(100 * a.levelParam / (float)a.criticalParam, 100);

                    Debug.Log("Fake " + achievement + " " + result);
                    
                    // A full 100 is held back here and applied by EndLevel on a win. Example: with
                    // criticalParam 5, the fifth event reaches 100 and waits.
                    if (result < 100) {
                        UnlockAchievement(achievement, result);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Drops this level's count unless param plus levelParam already reaches criticalParam.
    /// Example: criticalParam 5 and param 2 keep a levelParam of 3, but a levelParam of 2 is
    /// cleared.
    /// </summary>
    public static void ResetParam(ACHIEVEMENT achievement) {
        APvDZ_Achievement a = _achievements[(int)achievement];
        if (a.levelParam + a.param < a.criticalParam) {
            a.levelParam = 0;
        }
    }

    /// <summary>
    /// Clears every level counter without saving, since levelParam is never persisted.
    /// </summary>
    public static void ResetParamAll() {
        foreach (APvDZ_Achievement a in _achievements) {
            a.levelParam = 0;
        }
    }

    /// <summary>
    /// A level counts as played once its points key exists, even when the stored score is 0.
    /// </summary>
    public static bool WasPlayed(int locationNumber, int levelNumber) {
        string key = "points_" + locationNumber + "_" + levelNumber;
        return UnityEngine.PlayerPrefs.HasKey(key);
    }

    /// <summary>
    /// Writes 0 only when the key is absent, so an existing best score is never overwritten.
    /// </summary>
    public static void SetPlayed(int locationNumber, int levelNumber) {
        string key = "points_" + locationNumber + "_" + levelNumber;
        if (!WasPlayed(locationNumber, levelNumber)) {
            UnityEngine.PlayerPrefs.SetInt(key, 0);
            UnityEngine.PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// AddPoints keeps this total by adding each improvement of a level's best score.
    /// </summary>
    public static int GetPoints() {
        return UnityEngine.PlayerPrefs.GetInt("points", 0);
    }

    public static int GetLevelPoints() {
        return GetLevelPoints(GameLogic.locationNumber, GameLogic.levelNumber);
    }

    public static int GetLevelPoints(int locationNumber, int levelNumber) {
        string key = "points_" + locationNumber + "_" + levelNumber;
        return UnityEngine.PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>
    /// Checks the three thresholds from highest down and returns the first one met, plus one.
    /// Example: with thresholds 100, 200, 300, a score of 250 gives 2 stars, and a score below 100
    /// gives 0.
    /// </summary>
    public static int GetLevelStars(int locationNumber, int levelNumber) {
        int points = GetLevelPoints(locationNumber, levelNumber);
        for (int i = 2; i >= 0; i--) {
            if (points >= CONST.STAR_PRICE[locationNumber, levelNumber, i]) {
                return i + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Sums levels 0 to 29 of one location, so the result is at most 90.
    /// </summary>
    public static int GetLocationStars(int locationNumber) {
        int result = 0;
        for (int i = 0; i < 30; i++) {
            result += GetLevelStars(locationNumber, i);
        }
        return result;
    }

    /// <summary>
    /// Sums locations 0 to 2, so the result is at most 270.
    /// </summary>
    public static int GetStarCount() {
        int result = 0;
        for (int i = 0; i < 3; i++) {
            result += GetLocationStars(i);
        }

        return result;
    }

    /// <summary>
    /// Keeps only the best score for the current level and returns true when it improves. The total
    /// grows by the difference: a previous best of 300 and a new 500 add 200. The new total is sent
    /// to the platform leaderboard.
    /// </summary>
    public static bool AddPoints(int value) {
        bool result = false;
        string key = "points_" + GameLogic.locationNumber + "_" + GameLogic.levelNumber;
        int pt = UnityEngine.PlayerPrefs.GetInt(key, 0);
        if (value > pt) {
            result = true;
            UnityEngine.PlayerPrefs.SetInt(key, value);
            int newPt = GetPoints();
            newPt += value - pt;
            UnityEngine.PlayerPrefs.SetInt("points", newPt);
            
            // GameCenter
            if (APvDZ_Platform.isGameCenter) {
                switch (APvDZ_Platform.current) {
                    case PLATFORM.ANDROID:
                        PlayGameServices.submitScore("GPG_LEADERBOARD_ID", newPt);
                        break;
                        
                    case PLATFORM.AMAZON:
                        if (AGSClient.IsServiceReady()) {
                            Debug.Log("AGSLeaderboardsClient.SubmitScore zhiab.score " + newPt);
                            AGSLeaderboardsClient.SubmitScore("zhiab_score", newPt, 0);
                        }
                        break;
                }
            }
        }
        // pt is the score stored before this call. The event is therefore logged for level index
        // 29 only if that level already had a nonzero score, whether or not it improved; the
        // location number is sent 1-based.
        if ((pt > 0) && (GameLogic.levelNumber == 29)) {
            if (!string.IsNullOrEmpty(APvDZ_Platform.flurry_key)) {
                FlurryBinding.LogEvent("Game_win_location_" + (GameLogic.locationNumber + 1), true);
            }
        }
        // Saves even when no score changed.
        UnityEngine.PlayerPrefs.Save();
        return result;
    }

    /// <summary>
    /// Returns 0 for levels whose GameLogic.levelLocationNumber is listed in
    /// CONST.COMPLEXITY_IGNORE_LEVELS, and _complexity otherwise.
    /// </summary>
    public static int complexity {
        get {
            if (Array.IndexOf(CONST.COMPLEXITY_IGNORE_LEVELS, GameLogic.levelLocationNumber) >= 0) {
                return 0;
            } else {
                return _complexity;
            }
        }
    }

    static int _complexity = 0;
}
