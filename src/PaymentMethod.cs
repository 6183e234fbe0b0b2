/// <summary>
/// The names are those the Java plugin sends and accepts.
/// </summary>
public enum PaymentMethod
{
    GOOGLE,
    AMAZON,
    SAMSUNG,
    PAYPAL,
    SMS
}
