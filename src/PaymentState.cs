/// <summary>
/// The states a payment ends in: PAID, or one of the unpaid ones.
/// </summary>
public enum PaymentState
{
    NOT_PAID,
    PAID,
    CANCELED,
    ERROR
}
