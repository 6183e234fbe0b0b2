/// <summary>
/// Class representing GPGPlayerLevel.
/// </summary>
public class GPGPlayerLevel{
    public int level;    
    /// <summary>
    /// Both experience bounds are long and stay 0 until assigned.
    /// </summary>
    public long minExperiencePoints;    
    public long maxExperiencePoints;
}
