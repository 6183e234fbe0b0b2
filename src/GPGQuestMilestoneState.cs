/// <summary>
/// Quest milestone states, numbered from 1, so the default value 0 names none of them.
/// </summary>
public enum GPGQuestMilestoneState
{
    NOT_STARTED = 1,
    NOT_COMPLETED = 2,
    COMPLETED_NOT_CLAIMED = 3,
    CLAIMED = 4
}
