/*
 * Wraps a Java transaction object from Unity's Android bridge and reads its meta info, product
 * name, transaction id and whether money was charged, each through a Java method call. Each getter
 * checks IsEmpty first; on an empty wrapper it logs an error and returns an empty string or false.
 * Dispose releases the underlying Java reference.
 */
using System;
using UnityEngine;

public class TransactionInfo : IDisposable
{
    private readonly AndroidJavaObject _transactionJavaObject;

    public TransactionInfo(AndroidJavaObject transactionJavaObject)
    {
        _transactionJavaObject = transactionJavaObject;
    }

    public string GetMetaInfo()
    {
        if (IsEmpty)
        {
            Debug.LogError("AndroidJavaObject is empty.");
            return string.Empty;
        }
        return _transactionJavaObject.Call<string>("getMetaInfo");
    }

    public string GetProductName()
    {
        if (IsEmpty)
        {
            Debug.LogError("AndroidJavaObject is empty.");
            return string.Empty;
        }
        return _transactionJavaObject.Call<string>("getProductName");
    }

    public string GetTransactionId()
    {
        if (IsEmpty)
        {
            Debug.LogError("AndroidJavaObject is empty.");
            return string.Empty;
        }
        return _transactionJavaObject.Call<string>("getTransactionId");
    }

    public bool IsMoneyCharged()
    {
        if (IsEmpty)
        {
            Debug.LogError("AndroidJavaObject is empty.");
            // An empty wrapper reports no charge, the same as a real uncharged transaction.
            return false;
        }
        return _transactionJavaObject.Call<bool>("isMoneyCharged");
    }

    public bool IsEmpty
    {
        get { return (_transactionJavaObject == null || _transactionJavaObject.GetRawObject() == IntPtr.Zero); }
    }

    public void Dispose()
    {
        _transactionJavaObject.Dispose();
    }
}
