/*
 * Plain data holder for a quest, with its state stored as a raw int and exposed as an enum through
 * a read-only cast.
 */
using System;


/// <summary>
/// Class representing GPGQuest.
/// </summary>
public class GPGQuest{
    public string questId;
    public string name;
    public string questDescription;
    public string iconUrl;
    public string bannerUrl;
    public int state;
    public DateTime startTimestamp;
    public DateTime expirationTimestamp;
    public DateTime acceptedTimestamp;
    public GPGQuestMilestone currentMilestone;
    
    /// <summary>
    /// The cast is unchecked: an int with no matching enum member still yields that number.
    /// </summary>
    public GPGQuestState stateEnum {
        get {
            return (GPGQuestState)state;
        }
    }
}
