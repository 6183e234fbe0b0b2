/*
 * Static wrapper over one Android Java plugin object. Init fetches it through the Java class's
 * GetInstance and initializes it, and every other method forwards its arguments to a Java method
 * of matching name. Off Android, or before Init has stored the object, each method returns at once
 * with a default: an empty string, false, null, a new empty list, or nothing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class MonetizationPlugin
{
    /// <summary>
    /// Stays null until Init runs on Android, and the guard in every method checks it, so calls
    /// made before Init do nothing.
    /// </summary>
    private static AndroidJavaObject monetizationPlugin;
    public static void Init(string promotionId)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        // The class handle is only needed to fetch the instance and is disposed right after; the
        // returned object stays referenced in the static field.
        using (var jc = new AndroidJavaClass("com.lansarix.monetize.MonetizationPlugin"))
        {
            monetizationPlugin = jc.CallStatic<AndroidJavaObject>("GetInstance");
        }

        Debug.Log("promotionId " + promotionId);
        // The promotion id is sent with two integer zeros as the remaining arguments.
        monetizationPlugin.Call("Initialize", promotionId, 0, 0);

    }

    /// <summary>
    /// The Obsolete attribute raises a build warning for callers; this overload and the next call a
    /// different Java method name than GoogleInAppPay does.
    /// </summary>
    [Obsolete("This method is deprecated. Use GooglaInAppPay method instead")]
    public static string GoogleAppInPay(string productId, string metaInfo)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return string.Empty;
        }
        // Unity builds the Java signature from the argument types, so this two-string call and the
        // three-string one below reach different Java overloads.
        return monetizationPlugin.Call<string>("googleAppInPay", productId, metaInfo);
    }

    [Obsolete("This method is deprecated. Use GooglaInAppPay method instead")]
    public static string GoogleAppInPay(string productId, string productName, string metaInfo)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return string.Empty;
        }
        return monetizationPlugin.Call<string>("googleAppInPay", productId, productName, metaInfo);
    }

    public static string GoogleInAppPay(string productId, string productName, string metaInfo)
    {
        // An empty result can mean either that the Java method returned an empty string or that
        // the call never reached Java.
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return string.Empty;
        }

        return monetizationPlugin.Call<string>("googleInAppPay", productId, productName, metaInfo);
    }

    public static string PayPalPay(int amount, string currency, string metaInfo, string applicationName, string goodName)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return string.Empty;
        }
        return monetizationPlugin.Call<string>("payPalPay", amount, currency, metaInfo, applicationName, goodName);
    }

    [Obsolete("This method is deprecated. Use SmsPay method with productName specified instead")]
    public static string SmsPay(string currency, int price, string metaInfo)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return string.Empty;
        }
        return monetizationPlugin.Call<string>("smsPay", currency, price, metaInfo);
    }

    /// <summary>
    /// Same as the three-argument overload but adds productName, which selects the four-argument
    /// Java smsPay.
    /// </summary>
    public static string SmsPay(string currency, int price, string productName, string metaInfo)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return string.Empty;
        }
        return monetizationPlugin.Call<string>("smsPay", currency, price, productName, metaInfo);
    }

    public static string AmazonPay(string productId, string productName, string metaInfo)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return string.Empty;
        }

        return monetizationPlugin.Call<string>("amazonPay", productId, productName, metaInfo);
    }

    public static string SamsungPay(string groupId, string productId, string productName, string metaInfo)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return string.Empty;
        }

        return monetizationPlugin.Call<string>("samsungPay", groupId, productId, productName, metaInfo);
    }

    public static Tariff FindNearestTariff(string currency, int price)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return null;
        }

        // Null is returned only on the unavailable path; otherwise the Java result is passed to
        // the Tariff constructor.
        return new Tariff(monetizationPlugin.Call<AndroidJavaObject>("findNearestTariff", currency, price));
    }

    /// <summary>
    /// False is also returned when the plugin is unavailable, the same case in which the tariff
    /// lookups return null.
    /// </summary>
    public static bool HasTariffs()
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return false;
        }

        return monetizationPlugin.Call<bool>("hasTariffs");
    }

    /// <summary>
    /// Same lookup as FindNearestTariff with rateMin and rateMax also forwarded as given.
    /// </summary>
    public static Tariff FindNearestTariffWithRate(string currency, int price, int rateMin, int rateMax)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return null;
        }

        return new Tariff(monetizationPlugin.Call<AndroidJavaObject>("findNearestTariffWithRate", 
                currency, price, rateMin, rateMax));
    }

    //
    // PAYMENT METHODS
    //

    public static bool IsPaymentMethodAvailable(PaymentMethod method)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return false;
        }

        // The enum member's name is the key the Java side receives, so renaming a PaymentMethod
        // member changes what is asked for. GetAvailablePaymentMethods parses the same names back.
        return monetizationPlugin.Call<bool>("isPaymentMethodAvailable", method.ToString());
    }

    public static PaymentMethod[] GetAvailablePaymentMethods()
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            // Off Android this returns null, while an empty Java answer below yields an empty
            // array, so callers must handle both.
            return null;
        }

        var list = monetizationPlugin.Call<string>("getAvailablePaymentMethods");
        Debug.Log(list);
        if (String.IsNullOrEmpty(list))
        {
            return new PaymentMethod[0];
        }

        // For example, with names X and Y, "X;Y;" splits to ["X","Y"] because empty entries are
        // dropped. Enum.Parse is case-sensitive and throws ArgumentException on an unknown name,
        // which fails the whole call.
        var methods = list.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

        return methods.Select(m => (PaymentMethod)Enum.Parse(typeof (PaymentMethod), m)).ToArray();
    }

    //
    // PAYMENT INFORMATION
    //

    public static bool CheckTransaction(string transactionId)
    {
        // As with the other checks below, false means either a negative Java answer or an
        // unavailable plugin.
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return false;
        }

        return monetizationPlugin.Call<bool>("checkTransaction", transactionId);
    }

    public static bool CheckTransactionByMetaInfo(string arg)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return false;
        }

        return monetizationPlugin.Call<bool>("checkTransactionByMetaInfo", arg);
    }

    public static bool CheckTransactionLocallyByMetaInfo(string arg)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return false;
        }

        return monetizationPlugin.Call<bool>("checkTransactionLocallyByMetaInfo", arg);
    }

    public static bool IsSmsPaidByGuid(string arg)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return false;
        }

        return monetizationPlugin.Call<bool>("isSmsPaidByGuid", arg);
    }

    //
    // STAT LOG
    //

    public static void CreateStatLog()
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return;
        }

        monetizationPlugin.Call("createStatLog");
    }

    public static void StatLogSendOnRefferer(string refParam)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return;
        }

        monetizationPlugin.Call("statLogSendOnRefferer", refParam);
    }

    public static void StatLogSendOnStart()
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return;
        }

        monetizationPlugin.Call("statLogSendOnStart");
    }

    public static void UnregisterListener()
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return;
        }

        // The Java object stays stored after this call, so the other methods still forward to it.
        monetizationPlugin.Call("unregisterListener");
    }

    //
    // CONFIRM TRANSACTION
    //

    public static bool ConfirmTransaction(string transactionId)
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return false;
        }

        return monetizationPlugin.Call<bool>("confirmTransaction", transactionId);
    }

    //
    // GET TRANSACTION INFORMATION
    //

    public static List<TransactionInfo> GetLostMoneyCharged()
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            // Each lookup returns a fresh empty list rather than null when unavailable, so callers
            // can iterate the result directly.
            return new List<TransactionInfo>();
        }

        var javaList = monetizationPlugin.Call<AndroidJavaObject>("getLostMoneyCharged");
        return CreateTransactionList(javaList);
    }

    public static List<TransactionInfo> GetLostConfirmations()
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return new List<TransactionInfo>();
        }

        var javaList = monetizationPlugin.Call<AndroidJavaObject>("getLostConfirmations");
        return CreateTransactionList(javaList);
    }

    public static List<TransactionInfo> GetAllTransactions()
    {
        if (Application.platform != RuntimePlatform.Android || monetizationPlugin == null)
        {
            return new List<TransactionInfo>();
        }

        var javaList = monetizationPlugin.Call<AndroidJavaObject>("getAllTransactions");
        return CreateTransactionList(javaList);
    }

    private static List<TransactionInfo> CreateTransactionList(AndroidJavaObject javaList)
    {
        // A missing wrapper and a wrapper around a Java null, where the raw pointer is zero, both
        // yield an empty list.
        if (javaList == null || javaList.GetRawObject() == IntPtr.Zero)
        {
            return new List<TransactionInfo>();
        }

        var list = new List<TransactionInfo>();
        // Reads the Java list through its size and get methods; a size of 0 skips the loop and
        // returns an empty list.
        var count = javaList.Call<int>("size");
        for (var i = 0; i < count; i++)
        {
            var javaItem = javaList.Call<AndroidJavaObject>("get", i);
            var item = new TransactionInfo(javaItem);

            // Entries whose TransactionInfo reports IsEmpty are dropped, so three Java items with
            // one empty give a list of two.
            if (!item.IsEmpty)
            {
                list.Add(item);
            }
        }

        return list;
    }
} 
