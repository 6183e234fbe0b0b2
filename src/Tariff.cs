/*
 * Wraps a Java tariff object held through Unity's Android bridge and reads its currency, amount
 * and service number by calling Java getters on it. Each reader checks IsEmpty first, then logs an
 * error and returns a fallback instead of calling into a missing object.
 */
using System;
using UnityEngine;

public class Tariff : IDisposable {

    private readonly AndroidJavaObject tariffJavaObject;

    public Tariff(AndroidJavaObject tariffJavaObject)
    {
        this.tariffJavaObject = tariffJavaObject;
    }

    public string GetCurrency()
    {
        if (IsEmpty)
        {
            Debug.LogError("AndroidJavaObject is empty.");
            return string.Empty;
        }

        return tariffJavaObject.Call<string>("getCurrency");
    }
    public int GetAmount()
    {
        if (IsEmpty)
        {
            Debug.LogError("AndroidJavaObject is empty.");
            // -1 is the fallback amount when no Java object is held.
            return -1;
        }

        // getAmount yields a boxed Java number, so intValue is called on it to get the primitive;
        // its wrapper is released after.
        using (AndroidJavaObject javaObject = tariffJavaObject.Call<AndroidJavaObject>("getAmount"))
        {
            return javaObject.Call<int>("intValue");
        }
    }

    public string GetServiceNumber()
    {
        if (IsEmpty)
        {
            Debug.LogError("AndroidJavaObject is empty.");
            return string.Empty;
        }
        return tariffJavaObject.Call<string>("getServiceNumber");
    }

    public bool IsEmpty
    {
        // A null wrapper counts as empty, and so does a wrapper whose raw Java reference is zero.
        get { return (tariffJavaObject == null || tariffJavaObject.GetRawObject() == IntPtr.Zero); }
    }

    public void Dispose()
    {
        tariffJavaObject.Dispose();
    }
}
