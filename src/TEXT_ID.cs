/// <summary>
/// Keys for LocalizedTexts.GetValue; RATE and any unlisted id give "Rate".
/// </summary>
public enum TEXT_ID {
    RATE_US,
    LATER,
    RATE
}
