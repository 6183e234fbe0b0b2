// Stand-in for the Amazon GameCircle plugin (a sign-in service, not rebuilt): Init makes the
// service ready and raises ServiceReadyEvent; achievement progress and scores are kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GameCirclePopupLocation { TOP_CENTER }

public class GameCircleManager : MonoBehaviour { }

public static class AGSClient
{
    static bool _ready;

    public static event Action ServiceReadyEvent;
    public static event Action<string> ServiceNotReadyEvent;

    public static void Init(bool usesLeaderboards, bool usesAchievements, bool usesWhispersync)
    {
        // Ready is set and ServiceReadyEvent raised before Init returns; GameCircle connects
        // asynchronously, and this stub never raises ServiceNotReadyEvent.
        _ready = true;
        Debug.Log("AGSClient: GameCircle service ready");
        if (ServiceReadyEvent != null)
        {
            ServiceReadyEvent();
        }
    }

    public static bool IsServiceReady() { return _ready; }

    public static void SetPopUpEnabled(bool enabled) { Debug.Log("AGSClient: pop-ups " + enabled); }

    public static void SetPopUpLocation(GameCirclePopupLocation location) { Debug.Log("AGSClient: pop-ups at " + location); }
}

public static class AGSAchievementsClient
{
    public static readonly Dictionary<string, float> progress = new Dictionary<string, float>();

    public static void UpdateAchievementProgress(string achievementId, float progressPercent, int userData)
    {
        progress[achievementId] = progressPercent;
        Debug.Log("AGSAchievementsClient: " + achievementId + " " + progressPercent);
    }
}

public static class AGSLeaderboardsClient
{
    public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

    public static void SubmitScore(string leaderboardId, long score, int userData)
    {
        scores[leaderboardId] = score;
        Debug.Log("AGSLeaderboardsClient: score " + score + " on " + leaderboardId);
    }
}
