/// <summary>
/// Class representing the GPGScore.
/// </summary>
public class GPGScore{

	public string leaderboardId;
	/// <summary>
	/// rank and writeTimestamp are doubles while value is a long; the formatted strings are kept
	/// separately.
	/// </summary>
	public double rank;
	public double writeTimestamp;
	public string avatarUrl;
	public string avatarUrlHiRes;
	public string formattedRank;
	public long value;
	public string playerId;
	public string formattedScore;
	public string displayName;
}
