/// <summary>
/// The level being played.
/// </summary>
public class GameLogic {
    public static int locationNumber = 0;
    public static int levelNumber = 0;
    public static int levelLocationNumber = 0;
    public static BOSS_TYPE bossType = BOSS_TYPE.DEFAULT;
    public static bool inGame = false;
}
