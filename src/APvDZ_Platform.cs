/// <summary>
/// The build's settings: this build is for Android. Where an account's real id is not in the
/// sources, a placeholder of the same kind stands in its place.
/// </summary>
public class APvDZ_Platform {
    public static PLATFORM current = PLATFORM.ANDROID;
    public static string prefix = "com.apvdz";
    public static bool isGameCenter = true;
    public static string google_accountid = "UA-00000000-1";
    public static string tapjoyAppId = "00000000-0000-0000-0000-000000000000";
    public static string tapjoyAppSecret = "00000000000000000000";
    public static string chartboostAppId = "000000000000000000000000";
    public static string chartboostAppSignature = "0000000000000000000000000000000000000000";
    public static string flurry_key = "00000000000000000000";
    public static string review_link = "market://details?id=com.apvdz";
    public static int[] review_level_numbers = new int[] { 5, 12, 25 };
    public static string[] mopubId = new string[] { "00000000000000000000000000000000", "11111111111111111111111111111111" };
    public static string promotionId = "apvdz";
}
