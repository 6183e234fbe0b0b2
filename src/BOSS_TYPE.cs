/// <summary>
/// Boss of a level; MUST_BOSS_DIE treats DEFAULT apart from every named boss.
/// </summary>
public enum BOSS_TYPE {
    DEFAULT,
    TOMATO,
    PUMPKIN,
    CUCUMBER,
    CORN,
    ZOMBOPOLEON,
    DYSON,
    KING,
    DRACULA
}
