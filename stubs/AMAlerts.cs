// Stand-in for the native alert plugin: Show logs the alert and keeps its callback; the host or a
// test taps one of its buttons through Tap.
using System;
using UnityEngine;

public static class AMAlerts
{
    static Action<int> _onClick;

    public static bool Show(string title, string message, string[] buttons, Action<int> onClick)
    {
        if (buttons.Length == 0)
        {
            return false;
        }
        Debug.Log("Alert \"" + title + "\": " + message + " [" + string.Join(" | ", buttons) + "]");
        _onClick = onClick;
        return true;
    }

    /// <summary>The user's part: taps the button at that index on the alert shown last.</summary>
    public static void Tap(int index)
    {
        Action<int> onClick = _onClick;
        _onClick = null;
        onClick(index);
    }
}
