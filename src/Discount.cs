/// <summary>
/// The sales on offer; null or empty when there is none.
/// </summary>
public class Discount {
    public static Discount[] list = null;
}
