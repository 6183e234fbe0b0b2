/// <summary>
/// Class representing the GPGEvent.
/// </summary>
public class GPGEvent{
    /// <summary>
    /// count is a long. Unset, it stays 0 and visible stays false.
    /// </summary>
    public long count;
    public string eventDescription;
    public string eventId;
    public string imageUrl;
    public string name;
    public bool visible;
}
