/*
 * Carries a purchase's payment method, result code, transaction id and meta info as event data;
 * the constructor sets the values once and other code can only read them.
 */
using System;

public class PurchaseEventArgs : EventArgs
{
    public PurchaseEventArgs(PaymentMethod paymentMethod, PaymentState code, string transactionId, string metaInfo)
    {
        PaymentMethod = paymentMethod;
        Code = code;
        TransactionId = transactionId;
        MetaInfo = metaInfo;
    }

    /// <summary>
    /// Leaves every property at its default value, so the strings are null.
    /// </summary>
    public PurchaseEventArgs()
    {
    }

    public PaymentMethod PaymentMethod { get; private set; }

    public PaymentState Code { get; private set; }

    public string TransactionId { get; private set; }

    public string MetaInfo { get; private set; }

    public override string ToString()
    {
        return string.Format("PaymentMethod: {0}, Code: {1}, TransactionId: {2}, MetaInfo: {3}", PaymentMethod, Code, TransactionId, MetaInfo);
    }
}
