/// <summary>
/// The eight upgradable entities, stored as "upgrade_" + name; ALL is none of them.
/// </summary>
public enum UPGRADE_ENTITY {
    TOMATO,
    PUMPKIN,
    CUCUMBER,
    CORN,
    PEPPER,
    CABBAGE,
    ONION,
    GARDEN,
    ALL
}
