/// <summary>
/// Game data: sizes, prices and thresholds.
/// </summary>
public class CONST {
    public const int MAX_LEVEL = 2;
    public const int SPEC_SIZE = 3;
    public const int MAX_LIFE_COUNT = 5;
    public const int ADD_LIFE_MINUTES_COUNT = 30;
    /// <summary>
    /// Locations up to this one are always open.
    /// </summary>
    public const int LOCATION_START_END = 0;

    public static int[] PRICE_SPEC = new int[] { 100, 250, 150, 350, 200, 450, 900 };

    /// <summary>
    /// Laid out as level * 8 + entity; 7 is the offer that raises every entity, 15 the add-damage one.
    /// </summary>
    public static int[] PRICE_PLANT = new int[MAX_LEVEL * 8] {
        200, 250, 300, 350, 400, 450, 500, 1500,
        600, 700, 800, 900, 1000, 1100, 1200, 2000
    };

    public static int[] COINS_ACHIEVEMENT = new int[] {
        50, 50, 50, 50, 100, 100, 100, 100, 100, 50,
        50, 50, 50, 50, 100, 50, 100, 50, 200, 100,
        50, 100, 100, 50, 50, 100, 50, 50, 50, 50,
        50, 200
    };

    /// <summary>
    /// Stars needed to open each location.
    /// </summary>
    public static int[] LOCATION_START_PRICE = new int[] { 0, 45, 120 };

    /// <summary>
    /// Points for one, two and three stars, per location and level.
    /// </summary>
    public static int[,,] STAR_PRICE = StarPrices();

    public static int[] COMPLEXITY_IGNORE_LEVELS = new int[] { 0, 1, 2 };

    static int[,,] StarPrices() {
        int[,,] prices = new int[3, 30, 3];
        for (int location = 0; location < 3; location++) {
            for (int level = 0; level < 30; level++) {
                for (int star = 0; star < 3; star++) {
                    prices[location, level, star] = (star + 1) * (500 + 50 * level + 500 * location);
                }
            }
        }
        return prices;
    }

    /// <summary>
    /// Whether the level is won only by killing its boss: the captain guards each tenth level, a
    /// named boss the last level of a location.
    /// </summary>
    public static bool MUST_BOSS_DIE(BOSS_TYPE boss, int location, int level) {
        if (boss == BOSS_TYPE.DEFAULT) {
            return level % 10 == 9;
        }
        return level == 29;
    }
}
