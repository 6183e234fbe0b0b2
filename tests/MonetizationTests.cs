using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MonetizationTests : IDisposable
{
    readonly List<PurchaseEventArgs> _purchases = new List<PurchaseEventArgs>();
    readonly List<string> _logs = new List<string>();

    public MonetizationTests()
    {
        Scene.NewDevice();
        MonetizationListener.PurchaseReceived += OnPurchase;
        MonetizationListener.LogReceived += OnLog;
    }

    public void Dispose()
    {
        // These events are static; unsubscribing keeps this test's handlers from collecting the
        // next test's reports.
        MonetizationListener.PurchaseReceived -= OnPurchase;
        MonetizationListener.LogReceived -= OnLog;
        // One test switches to iPhone; later tests expect Android.
        Application.platform = RuntimePlatform.Android;
    }

    void OnPurchase(object sender, PurchaseEventArgs e) { _purchases.Add(e); }

    void OnLog(object sender, LogEventArgs e) { _logs.Add(e.Message); }

    static IEnumerable<string> Ids(List<TransactionInfo> transactions)
    {
        return transactions.Select(t => t.GetTransactionId());
    }

    [Fact]
    public void Every_payment_returns_its_transaction_and_is_reported_unpaid_to_the_listener()
    {
        // AMAZON and SAMSUNG are not among the plugin's available methods, yet their payments are
        // still recorded and reported.
        string[] ids =
        {
            MonetizationPlugin.GoogleInAppPay("coins_100", "Coins", "order-1"),
            MonetizationPlugin.GoogleAppInPay("coins_100", "order-2"),
            MonetizationPlugin.GoogleAppInPay("coins_100", "Coins", "order-3"),
            MonetizationPlugin.PayPalPay(199, "USD", "order-4", "APvDZ", "Coins"),
            MonetizationPlugin.SmsPay("USD", 3, "order-5"),
            MonetizationPlugin.SmsPay("USD", 3, "Coins", "order-6"),
            MonetizationPlugin.AmazonPay("coins_100", "Coins", "order-7"),
            MonetizationPlugin.SamsungPay("group", "coins_100", "Coins", "order-8")
        };

        Assert.Equal(8, ids.Where(id => !string.IsNullOrEmpty(id)).Distinct().Count());
        Assert.Equal(ids, _purchases.Select(p => p.TransactionId));
        Assert.Equal(new[] { PaymentMethod.GOOGLE, PaymentMethod.GOOGLE, PaymentMethod.GOOGLE, PaymentMethod.PAYPAL, PaymentMethod.SMS, PaymentMethod.SMS, PaymentMethod.AMAZON, PaymentMethod.SAMSUNG },
            _purchases.Select(p => p.PaymentMethod));
        Assert.All(_purchases, p => Assert.Equal(PaymentState.NOT_PAID, p.Code));
        Assert.Equal("order-8", _purchases.Last().MetaInfo);
        // The plugin instance is static and may hold transactions from earlier tests, so only
        // containment is checked.
        Assert.Subset(new HashSet<string>(Ids(MonetizationPlugin.GetAllTransactions())), new HashSet<string>(ids));
    }

    [Fact]
    public void Off_Android_every_call_answers_its_default()
    {
        // Off Android the wrapper is expected to skip the plugin entirely: no transaction and no
        // report.
        Application.platform = RuntimePlatform.IPhonePlayer;

        Assert.Equal(string.Empty, MonetizationPlugin.GoogleInAppPay("coins_100", "Coins", "order-1"));
        Assert.False(MonetizationPlugin.HasTariffs());
        Assert.Null(MonetizationPlugin.FindNearestTariff("USD", 3));
        Assert.Null(MonetizationPlugin.GetAvailablePaymentMethods());
        Assert.Empty(MonetizationPlugin.GetAllTransactions());
        Assert.Empty(_purchases);

        GameObject screen = new GameObject("MonetizationPluginTest");
        screen.AddComponent<MonetizationPluginTest>();
        GUI.pressedButton = "GetPaymentMethods";
        string log = Scene.Log(() => screen.SendMessage("OnGUI"));
        // Cleared so later OnGUI calls see no button pressed.
        GUI.pressedButton = null;
        UnityEngine.Object.Destroy(screen);
        Assert.Contains("TestGetPaymentMethods - null", log);
    }

    [Fact]
    public void The_listener_passes_log_lines_on_and_stays_one()
    {
        GameObject listener = GameObject.Find("MonetizationListener");
        listener.SendMessage("LogMessage", "");
        listener.SendMessage("LogMessage", "ready");
        Assert.Equal(new[] { "Message is empty", "ready" }, _logs);

        // The fields arrive Base64-encoded; text that is not Base64 makes decoding throw
        // FormatException, and no purchase is raised.
        Assert.ThrowsAny<FormatException>(() => listener.SendMessage("onPurchaseEventReceive", "not base64;x;y;z"));
        Assert.Empty(_purchases);

        // Only one MonetizationListener may exist; this second one is expected to be removed from
        // the scene.
        GameObject second = new GameObject("second");
        second.AddComponent<MonetizationListener>();
        Assert.DoesNotContain(second, GameObject.scene);
    }

    [Fact]
    public void Tariffs_are_found_nearest_to_the_price_within_the_rate()
    {
        Assert.True(MonetizationPlugin.HasTariffs());

        // RUB 30 is 30 away from 60 and RUB 75 only 15, so 75 is chosen.
        Tariff nearest = MonetizationPlugin.FindNearestTariff("RUB", 60);
        Assert.Equal(new object[] { "RUB", 75, "1171" }, new object[] { nearest.GetCurrency(), nearest.GetAmount(), nearest.GetServiceNumber() });
        // USD 5 would match exactly but lies outside the rate 1 to 3; of 1 and 3, 3 is nearer to
        // 5.
        Assert.Equal(3, MonetizationPlugin.FindNearestTariffWithRate("USD", 5, 1, 3).GetAmount());

        // No GBP tariff exists and the plugin's search gives null; the wrapper is expected to
        // return an empty tariff ("", -1, "") instead.
        Tariff none = MonetizationPlugin.FindNearestTariff("GBP", 1);
        Assert.True(none.IsEmpty);
        Assert.Equal(new object[] { "", -1, "" }, new object[] { none.GetCurrency(), none.GetAmount(), none.GetServiceNumber() });
    }

    [Fact]
    public void Payment_methods_are_answered_and_parsed()
    {
        Assert.True(MonetizationPlugin.IsPaymentMethodAvailable(PaymentMethod.GOOGLE));
        Assert.False(MonetizationPlugin.IsPaymentMethodAvailable(PaymentMethod.AMAZON));
        // The plugin answers "GOOGLE;PAYPAL;SMS"; the wrapper is expected to split it into
        // PaymentMethod values in that order.
        Assert.Equal(new[] { PaymentMethod.GOOGLE, PaymentMethod.PAYPAL, PaymentMethod.SMS }, MonetizationPlugin.GetAvailablePaymentMethods());
    }

    [Fact]
    public void Transactions_stay_unpaid_until_the_money_arrives_and_then_confirm_once()
    {
        string id = MonetizationPlugin.GoogleInAppPay("coins_100", "Coins", "order-9");
        Assert.False(MonetizationPlugin.CheckTransaction(id));
        Assert.False(MonetizationPlugin.CheckTransactionByMetaInfo("order-9"));
        Assert.False(MonetizationPlugin.CheckTransactionLocallyByMetaInfo("order-9"));
        Assert.False(MonetizationPlugin.IsSmsPaidByGuid(id));
        Assert.False(MonetizationPlugin.ConfirmTransaction(id));
        // Lost confirmations hold every unconfirmed transaction, paid or not; lost money charged
        // holds only paid, unconfirmed ones.
        Assert.Contains(id, Ids(MonetizationPlugin.GetLostConfirmations()));
        Assert.DoesNotContain(id, Ids(MonetizationPlugin.GetLostMoneyCharged()));
        TransactionInfo info = MonetizationPlugin.GetAllTransactions().Single(t => t.GetTransactionId() == id);
        Assert.Equal(new object[] { "Coins", "order-9", false }, new object[] { info.GetProductName(), info.GetMetaInfo(), info.IsMoneyCharged() });

        // In the plugin, only MarkPaid sets a transaction charged.
        com.lansarix.monetize.MonetizationPlugin.GetInstance().MarkPaid(id);

        Assert.True(MonetizationPlugin.CheckTransaction(id));
        Assert.True(MonetizationPlugin.CheckTransactionByMetaInfo("order-9"));
        Assert.Contains(id, Ids(MonetizationPlugin.GetLostMoneyCharged()));
        Assert.True(MonetizationPlugin.ConfirmTransaction(id));
        // A second confirmation of the same transaction answers false.
        Assert.False(MonetizationPlugin.ConfirmTransaction(id));
        Assert.DoesNotContain(id, Ids(MonetizationPlugin.GetLostMoneyCharged()));
        Assert.DoesNotContain(id, Ids(MonetizationPlugin.GetLostConfirmations()));
    }

    [Fact]
    public void Stat_log_calls_reach_the_plugin_and_unregistering_stops_the_reports()
    {
        MonetizationPlugin.CreateStatLog();
        MonetizationPlugin.StatLogSendOnRefferer("utm_source=test");
        MonetizationPlugin.StatLogSendOnStart();
        // The plugin logs "unregisterListener" before it stops sending, so that line still
        // arrives; the payment after it is not reported.
        MonetizationPlugin.UnregisterListener();
        MonetizationPlugin.GoogleInAppPay("coins_100", "Coins", "order-10");

        Assert.Equal(new[] { "createStatLog", "statLogSendOnRefferer utm_source=test", "statLogSendOnStart", "unregisterListener" }, _logs);
        Assert.Empty(_purchases);
    }

    [Fact]
    public void The_debug_screen_buttons_call_the_plugin_and_log_the_answers()
    {
        GameObject screen = new GameObject("MonetizationPluginTest");
        screen.AddComponent<MonetizationPluginTest>();
        // Keyed by Rect, so these must equal the rectangles MonetizationPluginTest uses for its
        // fields.
        GUI.typedText[new Rect(225, 100, 200, 30)] = "coins_100";
        GUI.typedText[new Rect(225, 260, 200, 30)] = "4";
        GUI.typedText[new Rect(430, 260, 200, 30)] = "1";
        GUI.typedText[new Rect(635, 260, 200, 30)] = "5";
        GUI.typedText[new Rect(225, 500, 200, 30)] = "utm_source=screen";
        // PaySMS is pressed twice: before a tariff is found it is refused, and after
        // FindNearestTariffWithRate it pays, giving one SMS purchase.
        string[] buttons =
        {
            "GetPaymentMethods", "IsPaymentMethodAvailable", "PayGoogle", "PayAmazon", "PaySamsung", "HasTariffs", "PaySMS",
            "FindNearestTariffWithRate", "PaySMS", "CheckTransaction", "CheckTransactionByMetaInfo", "CheckTransactionLocallyByMetaInfo",
            "CreateStatLog", "StatLogSendOnRefferer", "StatLogSendOnStart", "GetMoneyLostCharged", "GetLostConfirmation", "GetAllTransactions",
            "ConfirmTransaction"
        };

        string log = Scene.Log(() =>
        {
            foreach (string button in buttons)
            {
                GUI.pressedButton = button;
                screen.SendMessage("OnGUI");
            }
        });
        GUI.pressedButton = null;
        GUI.typedText.Clear();
        UnityEngine.Object.Destroy(screen);

        Assert.Equal(new[] { PaymentMethod.GOOGLE, PaymentMethod.AMAZON, PaymentMethod.SAMSUNG, PaymentMethod.SMS }, _purchases.Select(p => p.PaymentMethod));
        Assert.Equal("coins_100", _purchases[0].MetaInfo);
        Assert.Equal("Got tariff", GUI.labels[new Rect(225, 300, 200, 30)]);
        Assert.Equal(new[] { "createStatLog", "statLogSendOnRefferer utm_source=screen", "statLogSendOnStart" }, _logs);
        // GetMoneyLostCharged logs nothing after the dash, since none of these payments was
        // charged.
        foreach (string line in new[]
        {
            "TestGetPaymentMethods - GOOGLE; PAYPAL; SMS; ", "GOOGLE - True", "TestHasTariffs - True",
            "TestPaySMS - there are no tariff selected", "TestFindNearestTariffWithRate - 3", "TestCheckTransaction - False",
            "TestCheckTransactionByMetaInfo - False", "TestCheckTransactionLocallyByMetaInfo - False", "TestGetMoneyLostCharged - \n",
            "TestConfirmTransaction - False"
        })
        {
            Assert.Contains(line, log);
        }
        // All four payments stay unpaid and unconfirmed, so they appear in both the lost
        // confirmations and all transactions.
        Assert.Contains(_purchases[0].TransactionId, log.Split('\n').Single(l => l.Contains("TestGetLostConfirmation")));
        Assert.Contains(_purchases[3].TransactionId, log.Split('\n').Single(l => l.Contains("TestGetAllTransactions")));
    }
}
