// Stand-in for the Google Play Games plugin (a sign-in service, not rebuilt): authenticate signs in
// at once and raises GPGManager.authenticationSucceededEvent; unlocked achievement ids and
// submitted scores are kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
    static bool _signedIn;

    public static readonly List<string> unlockedAchievements = new List<string>();
    public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

    public static bool isSignedIn() { return _signedIn; }

    public static void authenticate()
    {
        _signedIn = true;
        string playerId = SystemInfo.deviceUniqueIdentifier;
        Debug.Log("PlayGameServices: signed in to Google Play Games as " + playerId);
        // The event fires before authenticate returns; the plugin raises it only after the sign-in
        // with Google finishes.
        GPGManager.RaiseAuthenticationSucceeded(playerId);
    }

    public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
    {
        if (!unlockedAchievements.Contains(achievementId))
        {
            unlockedAchievements.Add(achievementId);
            Debug.Log("PlayGameServices: achievement unlocked " + achievementId);
        }
    }

    public static void submitScore(string leaderboardId, long score)
    {
        scores[leaderboardId] = score;
        Debug.Log("PlayGameServices: score " + score + " on " + leaderboardId);
    }
}

public class GPGManager
{
    public static event Action<string> authenticationSucceededEvent;

    internal static void RaiseAuthenticationSucceeded(string playerId)
    {
        if (authenticationSucceededEvent != null)
        {
            authenticationSucceededEvent(playerId);
        }
    }
}
