/// <summary>
/// Class representing GPGQuestMilestone.
/// </summary>
public class GPGQuestMilestone{
    public string questMilestoneId;
    public string questId;
    public int state;
    public long currentCount;
    public long targetCount;
    public string rewardData;
    
    /// <summary>
    /// The stored int is cast directly, so undefined state values pass through unchanged.
    /// </summary>
    public GPGQuestMilestoneState stateEnum {
        get {
            return (GPGQuestMilestoneState)state;
        }
    }
}
