/*
 * Parses a purchase message of four semicolon-separated Base64 fields into PurchaseEventArgs. Each
 * field is decoded as ASCII, then the first two are parsed as PaymentMethod and PaymentState
 * names.
 */
using System;
using System.Text;

public static class Base64Converter
{
    public static string Decode(string input)
    {
        var data = Convert.FromBase64String(input);
        return Encoding.ASCII.GetString(data);
    }

    public static PurchaseEventArgs GetPurchaseEventArgsFromString(string input)
    {
        // Fewer than four parts throws IndexOutOfRangeException; any parts after the fourth are
        // ignored.
        var info = input.Split(new char[] {';'});
           
        info[0] = Decode(info[0]);      // payment method
        info[1] = Decode(info[1]);      // status code
        info[2] = Decode(info[2]);
        info[3] = Decode(info[3]);

        PaymentMethod method = (PaymentMethod)Enum.Parse(typeof(PaymentMethod), info[0]);
        PaymentState state = (PaymentState)Enum.Parse(typeof(PaymentState), info[1]);

        var eventArgs = new PurchaseEventArgs(
            method,
            state,
            info[2],
            info[3]);

        return eventArgs;
    }
}
