/*
 * Keeps a single scene object that survives scene loads and turns incoming string messages into
 * static .NET events. Purchase messages are parsed by Base64Converter and log messages are wrapped
 * in LogEventArgs. Each is written to the Unity console before subscribers are called, with the
 * listener as sender. The first instance to wake is kept, and any later one destroys its own
 * GameObject.
 */
using System;
using UnityEngine;

public class MonetizationListener : MonoBehaviour
{
    public static event EventHandler<PurchaseEventArgs> PurchaseReceived;

    public static event EventHandler<LogEventArgs> LogReceived;

    private static MonetizationListener instance;

    public void Awake()
    {
        if (instance == null)
        {
            // rename the GameObject in order to easily find it
            gameObject.name = GetType().ToString();

            // do not destroy this GameObject
            DontDestroyOnLoad(this);

            instance = this;
        }
        else
        {
            Debug.LogWarning("There is already one instance of the " + "MonetizationListener in the scene.");
            Destroy(gameObject);
        }
    }

    public void onPurchaseEventReceive(string message)
    {
        // A malformed message throws here, and no event is raised.
        OnPurchaseReceive(Base64Converter.GetPurchaseEventArgsFromString(message));
    }

    public void LogMessage(string message)
    {
        // Only the empty string is replaced; a null message passes through and becomes a null
        // Message.
        if (message == string.Empty)
        {
            message = "Message is empty";
        }

        OnLogReceived(new LogEventArgs(message));
    }

    protected virtual void OnPurchaseReceive(PurchaseEventArgs e)
    {
        Debug.Log("UnityListener:PurchaseRecieved" + " - " +
                    "Code:" + e.Code + " " +
                    "PaymentMethod:" + e.PaymentMethod + " " +
                    "MetaInfo:" + e.MetaInfo);

        if (PurchaseReceived != null)
        {
            PurchaseReceived(this, e);
        }
    }

    protected virtual void OnLogReceived(LogEventArgs e)
    {
        Debug.Log("UnityListener:LogRecieved - " + e.Message);

        if (LogReceived != null)
        {
            LogReceived(this, e);
        }
    }
}
