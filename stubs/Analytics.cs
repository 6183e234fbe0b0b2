// Stand-in for the analytics services (Google Analytics, Flurry): each event is kept and logged
// with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GoogleAnalytics
{
    public enum LogLevel { NONE }

    public static void Init(string accountId, LogLevel logLevel, int dispatchPeriod)
    {
        Debug.Log("GoogleAnalytics: tracking " + accountId + ", dispatch every " + dispatchPeriod + " s");
    }
}

public static class FlurryBinding
{
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void LogEvent(string eventName, bool isTimed)
    {
        // Here isTimed becomes a parameter named timed; Flurry would instead start a timed event,
        // sending no such parameter.
        LogEvent(eventName, new Dictionary<string, string> { { "timed", isTimed.ToString() } });
    }

    public static void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
        Debug.Log("Flurry event " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
