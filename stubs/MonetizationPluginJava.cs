// Stand-in for the Java billing plugin com.lansarix.monetize.MonetizationPlugin and its Tariff and
// TransactionInfo objects, reached through the JNI bridge stand-in. It answers unpaid: every pay
// call records a new transaction that is never charged, returns its id and reports it to the
// MonetizationListener object as Base64 fields METHOD;STATE;transactionId;metaInfo. Only a test's
// own call (MarkPaid) may mark a transaction paid. Payment method names are those of the game's
// PaymentMethod; the SMS tariffs are a small table searched for real.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.unity3d.player;
using UnityEngine;

namespace com.lansarix.monetize
{
    public class MonetizationPlugin
    {
        static MonetizationPlugin _instance;

        static readonly string[] AvailableMethods = { "GOOGLE", "PAYPAL", "SMS" };

        readonly List<TransactionInfo> _transactions = new List<TransactionInfo>();

        readonly Tariff[] _tariffs =
        {
            new Tariff("USD", 1, "7122"), new Tariff("USD", 3, "7132"), new Tariff("USD", 5, "7151"),
            new Tariff("EUR", 2, "8155"), new Tariff("RUB", 30, "1121"), new Tariff("RUB", 75, "1171")
        };

        bool _listenerRegistered;

        public static MonetizationPlugin GetInstance()
        {
            return _instance ?? (_instance = new MonetizationPlugin());
        }

        public void Initialize(string promotionId, int flags, int options)
        {
            _listenerRegistered = true;
            Log("Initialize promotionId=" + promotionId);
        }

        void Log(string line)
        {
            UnityEngine.Debug.Log("MonetizationPlugin(java) " + line);
            if (_listenerRegistered)
            {
                UnityPlayer.UnitySendMessage("MonetizationListener", "LogMessage", line);
            }
        }

        string Pay(string method, string productName, string metaInfo)
        {
            TransactionInfo transaction = new TransactionInfo(Guid.NewGuid().ToString("N"), productName, metaInfo ?? string.Empty);
            _transactions.Add(transaction);
            UnityEngine.Debug.Log("MonetizationPlugin(java) " + method + " payment " + transaction.getTransactionId() + " for " + productName + ": not paid");
            if (_listenerRegistered)
            {
                string[] fields = { method, "NOT_PAID", transaction.getTransactionId(), transaction.getMetaInfo() };
                UnityPlayer.UnitySendMessage("MonetizationListener", "onPurchaseEventReceive",
                    string.Join(";", fields.Select(f => Convert.ToBase64String(Encoding.ASCII.GetBytes(f)))));
            }
            return transaction.getTransactionId();
        }

        public string googleAppInPay(string productId, string metaInfo) { return Pay("GOOGLE", productId, metaInfo); }
        public string googleAppInPay(string productId, string productName, string metaInfo) { return Pay("GOOGLE", productName, metaInfo); }
        public string googleInAppPay(string productId, string productName, string metaInfo) { return Pay("GOOGLE", productName, metaInfo); }
        public string payPalPay(int amount, string currency, string metaInfo, string applicationName, string goodName) { return Pay("PAYPAL", goodName, metaInfo); }
        public string smsPay(string currency, int price, string metaInfo) { return Pay("SMS", price + " " + currency, metaInfo); }
        public string smsPay(string currency, int price, string productName, string metaInfo) { return Pay("SMS", productName, metaInfo); }
        public string amazonPay(string productId, string productName, string metaInfo) { return Pay("AMAZON", productName, metaInfo); }
        public string samsungPay(string groupId, string productId, string productName, string metaInfo) { return Pay("SAMSUNG", productName, metaInfo); }

        public bool hasTariffs() { return _tariffs.Length > 0; }

        public Tariff findNearestTariff(string currency, int price)
        {
            return findNearestTariffWithRate(currency, price, int.MinValue, int.MaxValue);
        }

        public Tariff findNearestTariffWithRate(string currency, int price, int rateMin, int rateMax)
        {
            return _tariffs.Where(t => t.getCurrency() == currency && t.getAmount().intValue() >= rateMin && t.getAmount().intValue() <= rateMax)
                .OrderBy(t => Math.Abs(t.getAmount().intValue() - price)).FirstOrDefault();
        }

        public bool isPaymentMethodAvailable(string method)
        {
            return AvailableMethods.Contains(method) && (method != "SMS" || hasTariffs());
        }

        public string getAvailablePaymentMethods()
        {
            return string.Join(";", AvailableMethods.Where(isPaymentMethodAvailable));
        }

        TransactionInfo Find(string transactionId) { return _transactions.FirstOrDefault(t => t.getTransactionId() == transactionId); }

        public bool checkTransaction(string transactionId) { return Find(transactionId)?.isMoneyCharged() ?? false; }
        public bool checkTransactionByMetaInfo(string metaInfo) { return _transactions.Any(t => t.getMetaInfo() == metaInfo && t.isMoneyCharged()); }
        public bool checkTransactionLocallyByMetaInfo(string metaInfo) { return checkTransactionByMetaInfo(metaInfo); }
        public bool isSmsPaidByGuid(string guid) { return checkTransaction(guid); }

        public bool confirmTransaction(string transactionId)
        {
            TransactionInfo transaction = Find(transactionId);
            if (transaction == null || !transaction.isMoneyCharged() || transaction.confirmed)
            {
                return false;
            }
            transaction.confirmed = true;
            return true;
        }

        public java.util.ArrayList getAllTransactions() { return new java.util.ArrayList(_transactions); }
        public java.util.ArrayList getLostMoneyCharged() { return new java.util.ArrayList(_transactions.Where(t => t.isMoneyCharged() && !t.confirmed)); }
        public java.util.ArrayList getLostConfirmations() { return new java.util.ArrayList(_transactions.Where(t => !t.confirmed)); }

        public void createStatLog() { Log("createStatLog"); }
        public void statLogSendOnRefferer(string refParam) { Log("statLogSendOnRefferer " + refParam); }
        public void statLogSendOnStart() { Log("statLogSendOnStart"); }

        public void unregisterListener()
        {
            Log("unregisterListener");
            _listenerRegistered = false;
        }

        /// <summary>The outside world's part, for a test alone: the payment of this transaction arrived.</summary>
        public void MarkPaid(string transactionId) { Find(transactionId).charged = true; }
    }

    public class Tariff
    {
        readonly string _currency;
        readonly int _amount;
        readonly string _serviceNumber;

        public Tariff(string currency, int amount, string serviceNumber)
        {
            _currency = currency;
            _amount = amount;
            _serviceNumber = serviceNumber;
        }

        public string getCurrency() { return _currency; }
        public java.lang.Integer getAmount() { return new java.lang.Integer(_amount); }
        public string getServiceNumber() { return _serviceNumber; }
    }

    public class TransactionInfo
    {
        readonly string _transactionId;
        readonly string _productName;
        readonly string _metaInfo;
        internal bool charged;
        internal bool confirmed;

        public TransactionInfo(string transactionId, string productName, string metaInfo)
        {
            _transactionId = transactionId;
            _productName = productName;
            _metaInfo = metaInfo;
        }

        public string getTransactionId() { return _transactionId; }
        public string getProductName() { return _productName; }
        public string getMetaInfo() { return _metaInfo; }
        public bool isMoneyCharged() { return charged; }
    }
}
