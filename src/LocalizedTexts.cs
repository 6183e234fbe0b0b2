/// <summary>
/// The game's texts. RATE_US holds the title, a line break, then the message.
/// </summary>
public static class LocalizedTexts {
    public static string GetValue(TEXT_ID id) {
        switch (id) {
            case TEXT_ID.RATE_US:
                return "Rate us\nIf you enjoy the game, please take a moment to rate it.";
            case TEXT_ID.LATER:
                return "Later";
            default:
                return "Rate";
        }
    }
}
