/*
 * Static helper with two parameterless methods whose bodies are empty, so calls return
 * immediately.
 */
using UnityEngine;

/// <summary>
/// iOS notification extensions.
/// </summary>
public static class NotificationServicesExtension {
    #region Methods
    public static void ResetBadge() {
    }

    public static void EnableLocalNotificationIOS8()
    {
    }
    #endregion
}
