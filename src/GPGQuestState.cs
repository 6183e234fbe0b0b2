/// <summary>
/// Quest states, numbered 1 to 6, so the default value 0 names none of them.
/// </summary>
public enum GPGQuestState
{
    UPCOMING = 1,
    OPEN = 2,
    ACCEPTED = 3,
    COMPLETED = 4,
    EXPIRED = 5,
    FAILED = 6
}
