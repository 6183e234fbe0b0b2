/// <summary>
/// INSTANT unlocks in one step, LEVEL counts within one level, GAME keeps its count across levels.
/// </summary>
public enum ACHIEVEMENT_TYPE {
    INSTANT,
    LEVEL,
    GAME
}
