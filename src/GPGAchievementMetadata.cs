/// <summary>
/// Class representing the metadata of an achievement.
/// </summary>
public class GPGAchievementMetadata{
    /// <summary>
    /// Completed and total steps each appear as an int and as a preformatted string; nothing here
    /// keeps each pair consistent.
    /// </summary>
    public string formattedCompletedSteps;
    public string achievementId;
    public string achievementDescription;
    public int numberOfSteps;
    public int type;
    public double lastUpdatedTimestamp;
    public string formattedNumberOfSteps;
    /// <summary>
    /// state and type stay raw ints, with no enum accessor like the quest classes have.
    /// </summary>
    public int state;
    public double progress;
    public string revealedIconUrl;
    public string unlockedIconUrl;
    public string name;
    public int completedSteps;
}
