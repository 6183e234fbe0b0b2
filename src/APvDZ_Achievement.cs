/// <summary>
/// Holds one achievement's state and mirrors it in UnityEngine.PlayerPrefs. Its keys are built from
/// APvDZ_Progress.PREFIX_KEY, "ach_", the id and a short suffix. Both constructors load the saved
/// fields, and Save writes them back.
/// </summary>
public class APvDZ_Achievement {
    public ACHIEVEMENT_TYPE type;
    public string id;
    public double progress;
    public bool wasReported;
    public int param;
    /// <summary>
    /// levelParam counts events in the current level and is neither loaded nor saved; param holds
    /// the running total for GAME entries.
    /// </summary>
    public int levelParam;
    public int criticalParam;
    public bool facebook;
    public bool twitter;

    public APvDZ_Achievement(string id) {
        type = ACHIEVEMENT_TYPE.INSTANT;

        this.id = id;
        progress = UnityEngine.PlayerPrefs.GetFloat(GetKey() + "_p", 0);
        // An entry with zero saved progress counts as reported whatever its saved flag says.
        wasReported = (progress == 0) || (UnityEngine.PlayerPrefs.GetInt(GetKey() + "_r", 0) != 0);
        param = 0;
        levelParam = 0;
        criticalParam = 0;
        facebook = UnityEngine.PlayerPrefs.GetInt(GetKey() + "_f", 0) > 0;
        twitter = UnityEngine.PlayerPrefs.GetInt(GetKey() + "_t", 0) > 0;
    }

    public APvDZ_Achievement(string id, ACHIEVEMENT_TYPE type, int criticalParam) {
        this.type = type;

        this.id = id;
        progress = UnityEngine.PlayerPrefs.GetFloat(GetKey() + "_p", 0);
        wasReported = (progress == 0) || (UnityEngine.PlayerPrefs.GetInt(GetKey() + "_r", 0) != 0);
        // param is loaded only for GAME entries, though Save writes it for every type.
        if (type == ACHIEVEMENT_TYPE.GAME) {
            param = UnityEngine.PlayerPrefs.GetInt(GetKey() + "_o", 0);
        } else {
            param = 0;
        }
        levelParam = 0;
        this.criticalParam = criticalParam;
        facebook = UnityEngine.PlayerPrefs.GetInt(GetKey() + "_f", 0) > 0;
        twitter = UnityEngine.PlayerPrefs.GetInt(GetKey() + "_t", 0) > 0;
    }

    string GetKey() {
        return APvDZ_Progress.PREFIX_KEY + "ach_" + id;
    }

    public void Save() {
        UnityEngine.PlayerPrefs.SetFloat(GetKey() + "_p", (float)progress);
        UnityEngine.PlayerPrefs.SetInt(GetKey() + "_r", wasReported ? 1 : 0);
        UnityEngine.PlayerPrefs.SetInt(GetKey() + "_o", param);
        UnityEngine.PlayerPrefs.SetInt(GetKey() + "_f", facebook ? 1 : 0);
        UnityEngine.PlayerPrefs.SetInt(GetKey() + "_t", twitter ? 1 : 0);
    }
}
