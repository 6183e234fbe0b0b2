/// <summary>
/// Class representing the player information.
/// </summary>
public class GPGPlayerInfo{
    /// <summary>
    /// URI and URL variants are separate fields, each with a hi-res twin; nothing here derives one
    /// from another.
    /// </summary>
    public string avatarUri;
    public string avatarUrl;
    public string avatarUriHiRes;
    public string avatarUrlHiRes;
    public string name;
    public string playerId;
    public string title;
    
    public long currentExperiencePoints;
    public long lastLevelUpTimestamp;
    public GPGPlayerLevel currentLevel;
    public GPGPlayerLevel nextLevel;
}
