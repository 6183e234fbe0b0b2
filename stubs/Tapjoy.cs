// Stand-in for the Tapjoy plugin (an ad and offer service, not rebuilt). Connect succeeds when an
// app id and secret are given; the stand-in keeps the points balance the server would and spends
// from it; an event's Send answers SendEventSucceeded, with content while connected; Show makes the
// content appear and disappear; the offer wall opens and closes as TJ_AD_UNIT. The host's member,
// EarnTapPoints, credits points for an offer done.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum TapjoyViewType { TJ_AD_UNIT }

public interface ITapjoyEvent
{
    void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
    void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
    void ContentIsReady(TapjoyEvent tapjoyEvent, int status);
    void ContentDidAppear(TapjoyEvent tapjoyEvent);
    void ContentDidDisappear(TapjoyEvent tapjoyEvent);
    void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest);
}

public class TapjoyPlugin : MonoBehaviour
{
    static bool _connected;
    static int _points;

    public static event Action connectCallSucceeded;
    public static event Action connectCallFailed;
    public static event Action<int> getTapPointsSucceeded;
    public static event Action<int> spendTapPointsSucceeded;
    public static event Action spendTapPointsFailed;
    public static event Action<int> tapPointsEarned;
    public static event Action<TapjoyViewType> viewClosed;
    public static event Action showOffersFailed;

    internal static bool connected { get { return _connected; } }

    public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, object> flags)
    {
        _connected = !string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(secretKey);
        Debug.Log("Tapjoy: connect " + (_connected ? "succeeded" : "failed") + " for app " + appId);
        // The success or failure event fires before the call returns; the Tapjoy SDK answers
        // later, once its server replies.
        Action answer = _connected ? connectCallSucceeded : connectCallFailed;
        if (answer != null)
        {
            answer();
        }
    }

    public static void GetTapPoints()
    {
        if (_connected && getTapPointsSucceeded != null)
        {
            getTapPointsSucceeded(_points);
        }
    }

    public static void SpendTapPoints(int points)
    {
        if (!_connected || points > _points)
        {
            Debug.Log("Tapjoy: spending " + points + " points refused, balance " + _points);
            if (spendTapPointsFailed != null)
            {
                spendTapPointsFailed();
            }
            return;
        }
        _points -= points;
        Debug.Log("Tapjoy: spent " + points + " points, balance " + _points);
        if (spendTapPointsSucceeded != null)
        {
            spendTapPointsSucceeded(_points);
        }
    }

    public static void ShowOffers()
    {
        if (!_connected)
        {
            if (showOffersFailed != null)
            {
                showOffersFailed();
            }
            return;
        }
        Debug.Log("Tapjoy: offer wall opened and closed");
        if (viewClosed != null)
        {
            viewClosed(TapjoyViewType.TJ_AD_UNIT);
        }
    }

    /// <summary>The server's part: credits points for an offer the player completed.</summary>
    public static void EarnTapPoints(int points)
    {
        _points += points;
        Debug.Log("Tapjoy: earned " + points + " points, balance " + _points);
        if (tapPointsEarned != null)
        {
            tapPointsEarned(points);
        }
    }
}

public class TapjoyEvent
{
    readonly string _name;
    readonly ITapjoyEvent _callback;

    public TapjoyEvent(string eventName, string eventParameter, ITapjoyEvent callback)
    {
        _name = eventName + ":" + eventParameter;
        _callback = callback;
    }

    /// <summary>
    /// Ignored here, so content never shows by itself; with auto-present on, the Tapjoy SDK shows
    /// content as soon as it is ready.
    /// </summary>
    public void EnableAutoPresent(bool autoPresent) { }

    public void Send()
    {
        Debug.Log("Tapjoy: event " + _name + " sent, content " + (TapjoyPlugin.connected ? "available" : "none"));
        // The answer comes before Send returns and ContentIsReady is never called; the SDK replies
        // later, from its server.
        _callback.SendEventSucceeded(this, TapjoyPlugin.connected);
    }

    public void Show()
    {
        Debug.Log("Tapjoy: event " + _name + " content shown");
        _callback.ContentDidAppear(this);
        _callback.ContentDidDisappear(this);
    }
}

public class TapjoyEventRequest
{
    public int type;
    public string identifier;
    public int quantity;
    public bool completed;

    public TapjoyEventRequest(int type, string identifier, int quantity)
    {
        this.type = type;
        this.identifier = identifier;
        this.quantity = quantity;
    }

    public void EventRequestCompleted() { completed = true; }
}
