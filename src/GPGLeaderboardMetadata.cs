/// <summary>
/// Class representing the leaderboard metadata.
/// </summary>
public class GPGLeaderboardMetadata{
    public string title;
    /// <summary>
    /// order is a double. Unset, it is 0 and the strings are null.
    /// </summary>
    public double order;
    public string leaderboardId;
    public string iconUrl;
}
