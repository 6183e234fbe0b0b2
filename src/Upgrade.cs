/*
 * Keeps the player's saved economy and progress in static fields loaded once from PlayerPrefs:
 * coins, medals, per-id consumable counts, eight upgrade levels, a life-refill deadline, two flags
 * and three location unlocks. Every mutator writes the whole set back through SaveValues, which
 * also stores an MD5 of one serialized string of all values, salted with a device id and a
 * platform prefix. The static constructor recomputes that hash on load and calls Reset when none
 * of the accepted hashes match. Coins and medals are also held XOR-masked in memory with their own
 * hashes, checked on every read. Gadgets live in a separate PlayerPrefs string of eight '0'/'1'
 * characters with its own hash, and lives are derived from how far the stored deadline lies in the
 * future.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

public class Upgrade
{
    /// <summary>
    /// Shared MD5 instance used by every hash. It is created before any field that hashes on
    /// assignment.
    /// </summary>
    private static MD5 _md5Hash;
    /// <summary>
    /// Cached device id. It stays null or empty until one of the sources in the uid getter yields a
    /// value.
    /// </summary>
    private static string _uid = null;

    /// <summary>
    /// An entity equal to this is reported at CONST.MAX_LEVEL by GetValue. The default ALL matches
    /// none of the eight indexed entities unless its value falls in that range.
    /// </summary>
    public static UPGRADE_ENTITY tempUpgrade = UPGRADE_ENTITY.ALL;
    /// <summary>
    /// Upgrade levels indexed by the entity's integer value. A key that was never stored loads as
    /// -1.
    /// </summary>
    private static int[] _values;
    private static string GADGET_KEY = "gadget";
    /// <summary>
    /// UTC moment at which all lives are refilled. Each missing life sits ADD_LIFE_MINUTES_COUNT
    /// minutes before it.
    /// </summary>
    private static DateTime _maxLifesTime;
    /// <summary>
    /// Holds the coin count XOR 149521. __coinsHash is the hash of the unmasked value, and the
    /// getter needs both to agree.
    /// </summary>
    static int __coins;
    static string __coinsHash;
    /// <summary>
    /// Called with the new count when the setter changes coins, and with 0 when the getter zeroes a
    /// count that fails verification.
    /// </summary>
    public static Action<int> onChangeCoins = null;
    static int __medals;
    static string __medalsHash;
    public static Action<int> onChangeMedals = null;
    /// <summary>
    /// Per-id consumable counts. A key that was never stored loads as -1.
    /// </summary>
    static int[] _specCount;
    static bool _addDamage = false;
    static bool _doubleCoins = false;
    /// <summary>
    /// Kept in memory only. Neither SaveValues nor _TH include it, so it starts false on every
    /// launch.
    /// </summary>
    static bool _wasUnlocked = false;

    /// <summary>
    /// Flags indexed directly by location number, so only numbers 0 to 2 are valid indexes.
    /// </summary>
    static bool[] _unlockedLocation = new bool[3];

    static Upgrade()
    {
        Debug.Log("constructor Upgrade");

        _md5Hash = MD5.Create();

        _specCount = new int[CONST.SPEC_SIZE];
        for (int i = 0; i < CONST.SPEC_SIZE; i++)
        {
            _specCount[i] = PlayerPrefs.GetInt("spec_" + i, -1);
        }
        // Assigning through the setter masks the value and hashes it. The backing field starts at
        // 0 and the unmasked comparison is against 149521, so even a stored 0 gets its hash set
        // here.
        _coins = PlayerPrefs.GetInt("coins", 0);
        // A missing medals key marks a first run. In that case medals default to 2.
        bool newStudent = !PlayerPrefs.HasKey("medals");
        _medals = PlayerPrefs.GetInt("medals", 2);
        long temp;
        // The deadline is stored as a tick string. The default "0" parses to the earliest
        // DateTime, which lies in the past, so lives start full.
        if (long.TryParse(PlayerPrefs.GetString("maxLifesTime", "0"), out temp))
        {
            _maxLifesTime = new DateTime(temp);
        }
        else {
            _maxLifesTime = DateTime.UtcNow;
        }
        _values = new int[8];
        for (int i = 0; i < 8; i++)
        {
            UPGRADE_ENTITY key = (UPGRADE_ENTITY)i;
            _values[i] = PlayerPrefs.GetInt("upgrade_" + key, -1);
        }

        _addDamage = PlayerPrefs.GetInt("add_damage", 0) > 0;
        _doubleCoins = PlayerPrefs.GetInt("double_coins", 0) > 0;

        for (int i = 0; i < 10; i++) {
            if (i < 3) {
                _unlockedLocation[i] = PlayerPrefs.GetInt("location_unlocked_" + i, 0) > 0;
            }
        }
        // Serialized state that the stored hash is compared against in the checks below.
        string s = _TH();
        // A first run saves so that a hash exists. Otherwise Reset happens only when the stored
        // hash differs from the current-format hash and from the old-format hash, and the state
        // also does not hash the same as the fixed literal string. If only the current-format hash
        // differs, values are kept and re-saved so that the stored hash moves to the current
        // format.
        if (newStudent)
        {
            SaveValues(); 
        }
        else if (GetMd5Hash(s, false) != PlayerPrefs.GetString("hash", "XXXXX") &&
            GetMd5Hash(s, false) != GetMd5Hash("-1*-1*-1*0-2*0*-1*-1*-1*-1*-1*-1*-1*-1*False*0000000000*", false) &&
            GetMd5Hash(s, true) != PlayerPrefs.GetString("hash", "XXXXX"))
        {
            Reset();
        }
        else if (GetMd5Hash(s, false) != PlayerPrefs.GetString("hash", "XXXXX")) {
            // вариант МД5 для IOS и эдитор
            // вариант #ifdef UNITY_IOS || UNITY_EDITOR не сработает для клиента Android, где старая система MD5
            SaveValues();
        }
    }

#region UID
    /// <summary>
    /// Tries the Android build serial, then the secure android_id through the current activity's
    /// content resolver, then SystemInfo.deviceUniqueIdentifier. Exceptions are swallowed so that
    /// other platforms fall through. The first non-empty result is cached, and since it salts every
    /// hash, a different winning source makes previously stored hashes fail to match.
    /// </summary>
    public static string uid
    {
        get
        {
            // Способ 1
            if (string.IsNullOrEmpty(_uid))
            {
                try {
                    AndroidJavaObject ObjAndroid = new AndroidJavaObject("android.os.Build");
                    _uid = ObjAndroid.GetStatic<string>("SERIAL");
                }
                catch { }
            }
            // Способ 2
            if (string.IsNullOrEmpty(_uid))
            {
                try {
                    AndroidJavaClass ClassUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject ObjActivity = ClassUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    AndroidJavaObject ObjResolver = ObjActivity.Call<AndroidJavaObject>("getContentResolver");
                    AndroidJavaClass ClassSettingsSecure = new AndroidJavaClass("android.provider.Settings$Secure");
                    _uid = ClassSettingsSecure.CallStatic<string>("getString", ObjResolver, "android_id");
                }
                catch { }
            }
            // Способ 3
            if (string.IsNullOrEmpty(_uid))
            {
                _uid = SystemInfo.deviceUniqueIdentifier;
            }
            return _uid;
        }
    }

    /// <summary>
    /// Appends a salt and returns the 16-byte MD5 as 32 lowercase hex characters. The old flag
    /// changes the salt only on the editor platform, where it uses deviceUniqueIdentifier instead
    /// of uid.
    /// </summary>
    public static string GetMd5Hash(string input, bool old = false)
    {
        string hash = string.Empty;
        if(APvDZ_Platform.current == PLATFORM.EDITOR && old) {
            input += SystemInfo.deviceUniqueIdentifier + APvDZ_Platform.prefix;
        }
        else {
            input += uid + APvDZ_Platform.prefix;
        }
 
        // Convert the input string to a byte array and compute the hash. 
        byte[] data = _md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        for (int i = 0; i < data.Length; i++)
        { // Loop through each byte of the hashed data  and format each one as a hexadecimal string. 
            hash += data[i].ToString("x2");
        }
        

        return hash;
    }
    // Verify a hash against a string. 
    public static bool VerifyMd5Hash(string input, string hash)
    {
        // Hash the input. 
        string hashOfInput = GetMd5Hash(input);
        // Create a StringComparer an compare the hashes. 
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;
        // Compares case-insensitively and always uses the current-format salt.
        return comparer.Compare(hashOfInput, hash) == 0;
    }
    /// <summary>
    /// Reading _coins and _medals here goes through their verifying getters. A getter that finds a
    /// mismatch zeroes the value and calls SaveValues itself.
    /// </summary>
    private static void SaveValues() {
        for (int i = 0; i < CONST.SPEC_SIZE; i++)
        {
            PlayerPrefs.SetInt("spec_" + i, _specCount[i]);
        }
        PlayerPrefs.SetInt("coins", _coins);
        PlayerPrefs.SetInt("medals", _medals);
        PlayerPrefs.SetString("maxLifesTime", _maxLifesTime.Ticks.ToString());
        for (int i = 0; i < 8; i++)
        {
            UPGRADE_ENTITY key = (UPGRADE_ENTITY)i;
            PlayerPrefs.SetInt("upgrade_" + key, _values[i]);
        }
        PlayerPrefs.SetInt("add_damage", _addDamage ? 1 : 0);
        PlayerPrefs.SetInt("double_coins", _doubleCoins ? 1 : 0);

        // Only indexes 0 to 2 are written, matching the size of _unlockedLocation.
        for (int i = 0; i < 10; i++)
        {
            if (i < 3)
            {
                PlayerPrefs.SetInt("location_unlocked_" + i, _unlockedLocation[i] ? 1 : 0);
            }
        }

        // Hashes the same in-memory values just written. Any change to the _TH layout makes older
        // saves fail the load check.
        PlayerPrefs.SetString("hash", GetMd5Hash(_TH()));
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Layout: each spec count followed by "*", then "coins-medals*", then the deadline ticks and
    /// "*". Next come the eight upgrade values, each followed by "*", and "True*" or "False*" for
    /// _addDamage. Last are ten digits (three location flags, five zeros, the double-coins flag)
    /// and a final "*". For example, locations {1,0,0} with double coins give "1000000001*".
    /// </summary>
    private static string _TH() { // все значения хэша
        string s = string.Empty;
        for (int i = 0; i < CONST.SPEC_SIZE; i++)
        {
            s += _specCount[i] + "*";
        }
        s += _coins + "-" + _medals + "*";
        s += _maxLifesTime.Ticks + "*";
        for (int i = 0; i < 8; i++)
        {
            s += _values[i] + "*";
        }
        s += _addDamage + "*";
        for (int i = 0; i < 10; i++)
        {
            if (i < 3)
            {
                s += _unlockedLocation[i] ? 1 : 0;
            }
            else if (i == 9)
            {
                s += _doubleCoins ? 1 : 0;
            }
            else {
                s += 0;
            }
        }
        s += "*";
        return s;
    }

    /// <summary>
    /// Zeroes everything, including medals (a first run gives 2), spec counts and upgrade levels
    /// (which load as -1 when absent). Lives are set to full and a fresh hash is saved.
    /// </summary>
    public static void Reset() {
        for (int i = 0; i < CONST.SPEC_SIZE; i++)
        {
            _specCount[i] = 0;
        }
        _coins = 0;
        _medals = 0;
        _maxLifesTime = DateTime.UtcNow;
        for (int i = 0; i < 8; i++)
        {
            _values[i] = 0;
        }
        _addDamage = false;
        _doubleCoins = false;
        _unlockedLocation = new bool[3];// also = false
        _wasUnlocked = false;
        SaveValues();
    }
    #endregion

#region UPGRADE
    /// <summary>
    /// Returns CONST.MAX_LEVEL for the tempUpgrade entity, or whenever GameLogic.locationNumber is
    /// negative. Otherwise it returns the stored level, which may be -1.
    /// </summary>
    public static int GetValue(UPGRADE_ENTITY index) {
        if (index == tempUpgrade || GameLogic.locationNumber < 0)
        {
            // Try It
            return CONST.MAX_LEVEL;
        }
        return _values[(int)index];
    }
    /// <summary>
    /// Counts entities 0 to 6 at max level through GetValue, so temporary max levels count too. For
    /// example, 3 maxed entities report 100*3/6 = 50 to the achievement.
    /// </summary>
    public static void SetValue(UPGRADE_ENTITY index, int value) {
        _values[(int)index] = value;
        int count = 0;
        for (int i = 0; i < 7; i++)
        {
            if (GetValue((UPGRADE_ENTITY)i) >= CONST.MAX_LEVEL)
                count++;
        }
        APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.POLKAN, (100f * count) / 6f);
        SaveValues();
    }
#endregion
#region GADGET
    /// <summary>
    /// Stored as eight characters, a "-", then the hash of those characters. A missing or
    /// unverifiable entry is replaced by "00000000" with a new hash and saved before it is
    /// returned.
    /// </summary>
    static string _gadget
    {
        get {
            string gadgetDefault = new string('0', 8);
            string[] parts = PlayerPrefs.GetString(GADGET_KEY, string.Empty).Split('-');
            if (parts.Length == 2 && parts[0].Length == 8 && VerifyMd5Hash(parts[0], parts[1]))
            {
                gadgetDefault = parts[0];
            }
            else { // SET DEFAULT
                PlayerPrefs.SetString(GADGET_KEY, gadgetDefault + "-" + GetMd5Hash(gadgetDefault));
                PlayerPrefs.Save();
            }
            return gadgetDefault;
        }
        set {
            PlayerPrefs.SetString(GADGET_KEY, value + "-" + GetMd5Hash(value));
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// True only for exactly "11111110": the first seven taken and the eighth not.
    /// </summary>
    public static bool AllGadgetTaken()
    {
        return _gadget == new string('1', 7) + '0';
    }
    /// <summary>
    /// Checks only the first seven characters, so the eighth slot never counts.
    /// </summary>
    public static int CountGadgetTaken()
    {
        int count = 0;
        string gadget = _gadget;
        for (int i = 0; i < 7; i++)
        {
            if (gadget[i] == '1')
                count++;
        }
        return count;
    }
    public static int CountGadgetNotTaken()
    {
        int count = 0;
        string gadget = _gadget;
        for (int i = 0; i < 7; i++)
        {
            if (gadget[i] == '0')
                count++;
        }
        return count;
    }
    /// <summary>
    /// The entity's integer value must be 0 to 7 to index the eight-character string.
    /// </summary>
    public static bool IsGadget(UPGRADE_ENTITY type)
    {
        return _gadget[(int)type] == '1';
    }

    /// <summary>
    /// Each call reads and verifies the string, sets one character to '1' and re-saves it with a
    /// new hash.
    /// </summary>
    public static void TakeGadget(UPGRADE_ENTITY type)
    {
        _gadget = _gadget.Remove((int)type, 1).Insert((int)type, "1");
    }    
#endregion
#region LIFES
    public static DateTime maxLifesTime { 
        get{ return _maxLifesTime; }
    }
    /// <summary>
    /// Minutes until lives are full, negative once the deadline has passed.
    /// </summary>
    public static float GL() {
        return (float)_maxLifesTime.Subtract(DateTime.UtcNow).TotalMinutes;
    }
    /// <summary>
    /// Missing lives are the remaining minutes divided by the refill interval, rounded up and
    /// clamped. With a 30-minute interval and 45 minutes left, ceil(1.5) gives 2 missing.
    /// </summary>
    public static int GetLifes()
    {
        float minutesFromEnd = (float)_maxLifesTime.Subtract(DateTime.UtcNow).TotalMinutes;
        return CONST.MAX_LIFE_COUNT - Mathf.Clamp(Mathf.CeilToInt(minutesFromEnd / CONST.ADD_LIFE_MINUTES_COUNT), 0, CONST.MAX_LIFE_COUNT);
    }
    /// <summary>
    /// Returns the seconds until the next life. With a 30-minute interval and 45 minutes left, 45 %
    /// 30 = 15 minutes, so 900 seconds. A deadline more than a full set of intervals away instead
    /// measures the time until it falls back to MAX_LIFE_COUNT-1 intervals.
    /// </summary>
    public static int GetNextSeconds() {
        float minutesFromEnd = (float)_maxLifesTime.Subtract(DateTime.UtcNow).TotalMinutes;
        if (minutesFromEnd > CONST.MAX_LIFE_COUNT*CONST.ADD_LIFE_MINUTES_COUNT) {
            return Mathf.Max(Mathf.FloorToInt((minutesFromEnd - ((CONST.MAX_LIFE_COUNT - 1) * CONST.ADD_LIFE_MINUTES_COUNT)) * 60), 0);
        }
        return Mathf.Max(Mathf.FloorToInt((minutesFromEnd % CONST.ADD_LIFE_MINUTES_COUNT) * 60), 0);
    }
    /// <summary>
    /// Setting the deadline to now makes GetLifes return the maximum.
    /// </summary>
    public static void SetMaxLifes()
    {
        _maxLifesTime = DateTime.UtcNow;
        SaveValues();
        ApplicationStatistics.RestoreLifes("Coins");
    }
    /// <summary>
    /// A past deadline restarts from now, so unused refill time is not banked. Otherwise one
    /// interval is added on top of the existing deadline.
    /// </summary>
    public static void SpendLife()
    {
        if (DateTime.UtcNow.CompareTo(_maxLifesTime) > 0)
        {
            _maxLifesTime = DateTime.UtcNow.AddMinutes(CONST.ADD_LIFE_MINUTES_COUNT);
        }
        else {
            _maxLifesTime = _maxLifesTime.AddMinutes(CONST.ADD_LIFE_MINUTES_COUNT);
        }
        SaveValues();
    }
    /// <summary>
    /// Moves the deadline back count intervals and clamps it to now, so lives never go above full.
    /// </summary>
    public static void UnSpendLife(int count = 1, bool fromVideo = false)
    {
        if (DateTime.UtcNow.CompareTo(_maxLifesTime) > 0)
        {
            _maxLifesTime = DateTime.UtcNow;
        }
        else {
            _maxLifesTime = _maxLifesTime.AddMinutes(-CONST.ADD_LIFE_MINUTES_COUNT * count);
            if (_maxLifesTime < DateTime.UtcNow)
            {
                _maxLifesTime = DateTime.UtcNow;
            }
        }
        SaveValues();
        if (fromVideo)
        {
            ApplicationStatistics.RestoreLifes("Video");
        }
    }
    #endregion
#region COINS
    /// <summary>
    /// The getter unmasks the value and verifies it against its hash. On a mismatch it sets 0
    /// through the setter, saves, and notifies with 0.
    /// </summary>
    static int _coins {
        get {
            int coins = __coins ^ 149521;
            if (VerifyMd5Hash(coins.ToString(), __coinsHash))
            {
                return coins;
            }
            _coins = 0;
            SaveValues();
            if (onChangeCoins != null)
                onChangeCoins(0);
            return 0;
        }
        set { 
            // Assigning the current value does nothing: no new hash and no callback.
            if(value != (__coins ^ 149521)){
                __coins = value ^ 149521;
                __coinsHash = GetMd5Hash(value.ToString());
                if (onChangeCoins != null)
                    onChangeCoins(value);
            }
        }
    }
    public static int GetCoins()
    {
        return _coins;
    }
    /// <summary>
    /// Plain int addition with no bounds check, and a negative value lowers the count.
    /// </summary>
    public static void AddCoins(int value) {
        _coins += value;
        SaveValues();
    }
    /// <summary>
    /// Refuses when the balance is too low, leaving state unsaved and unchanged.
    /// </summary>
    public static bool SpendCoins(int value) {
        if (value > _coins)
        {
            return false;
        }
        _coins -= value;
        SaveValues();
        return true;
    }
    #endregion
#region MEDALS
    /// <summary>
    /// Same scheme as _coins, with its own mask constant and callback.
    /// </summary>
    static int _medals
    {
        get
        {
            int medals = __medals ^ 521149;
            if (VerifyMd5Hash(medals.ToString(), __medalsHash))
            {
                return medals;
            }
            _medals = 0;
            SaveValues();
            if (onChangeMedals != null)
                onChangeMedals(0);
            return 0;
        }
        set
        {
            if (value != (__medals ^ 521149))
            {
                __medals = value ^ 521149;
                __medalsHash = GetMd5Hash(value.ToString());
                if (onChangeMedals != null)
                    onChangeMedals(value);
            }
        }
    }
    public static int GetMedals()
    {
        return _medals;
    }

    public static void AddMedals(int value) {
        _medals += value;
        SaveValues();
    }
    public static bool SpendMedals(int value) {
        if (value > _medals)
        {
            return false;
        }
        _medals -= value;
        SaveValues();
        return true;
    }
    #endregion
#region SPEC & SHOP
    /// <summary>
    /// Offers 0 to 5 map pairwise to spec ids SPEC_SIZE-1, SPEC_SIZE-2 and SPEC_SIZE-3, and each
    /// counts when affordable and its spec count is not -1. Offer 6 needs specs 0, 1 and 2 all
    /// non-negative.
    /// </summary>
    public static int GetShopEnabledSpecCount(int coins)
    {
        int count = 0;
        for (int i = 0; i < 6; i++)
        {
            if (CONST.PRICE_SPEC[i] <= coins && GetSpec(CONST.SPEC_SIZE - 1 - (i/2)) >= 0)
            {
                count++;
            }
        }
        if (CONST.PRICE_SPEC[6] <= coins &&
            GetSpec(0) >= 0 && GetSpec(1) >= 0 && GetSpec(2) >= 0)
        {
            count++;
        }
        return count;
    }

    /// <summary>
    /// Prices form rows of eight per level, indexed state*8 + entity; level 1 of entity 3 reads
    /// index 11. Levels of -1 or at max are skipped. Index 15 is the extra-damage offer, and index
    /// 7 counts once after level 2 has points and some entity is below level 2.
    /// </summary>
    public static int GetShopEnabledPlantCount(int coins) {
        int count = 0;
        for (int i = 0; i < 7; i++)
        {
            int state = GetValue((UPGRADE_ENTITY)i);
            if (state >= 0 && state < CONST.MAX_LEVEL)
            {
                int price = CONST.PRICE_PLANT[state * 8 + i];
                if (price <= coins)
                {
                    count++;
                }
            }
        }
        
        if (!IsAddDamage() && CONST.PRICE_PLANT[15] <= coins)
        {
            count++;
        }

        if(APvDZ_Progress.GetLevelPoints(CONST.LOCATION_START_END, 2) > 0 && CONST.PRICE_PLANT[7] <= coins)
        {
            bool flag = false;
            for (int i = 0; i < 7; i++)
            {
                if(GetValue((UPGRADE_ENTITY)i) < 2)
                {
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                count++;
            }
        }
        return count;
    }
    public static int GetShopEnabledCount(int coins) {
        return GetShopEnabledPlantCount(coins) + GetShopEnabledSpecCount(coins);
    }
    /// <summary>
    /// Counts each discount, one more if double coins is not owned, and one for the 16/12/23 level
    /// condition. It adds one more under the same condition as the PRICE_PLANT[7] offer above.
    /// </summary>
    public static int GetSaleCount()
    {
        int count = 0;
        if (Discount.list != null && Discount.list.Length > 0)
        {
            count += Discount.list.Length;
        }
        if(!doubleCoins)
        {
            count++;
        }
        if ((APvDZ_Progress.GetLevelPoints(CONST.LOCATION_START_END, 16) > 0 || GameLogic.levelLocationNumber == 16) &&
            (APvDZ_Progress.GetLevelPoints(CONST.LOCATION_START_END, 12) > 0 || GameLogic.levelLocationNumber == 12) &&
            (APvDZ_Progress.GetLevelPoints(CONST.LOCATION_START_END, 23) > 0 || GameLogic.levelLocationNumber == 23))
        {
            count++;
        }
        if(APvDZ_Progress.GetLevelPoints(CONST.LOCATION_START_END, 2) > 0)
        {
            for (int i = 0; i < 7; i++)
            {
                if (GetValue((UPGRADE_ENTITY)i) < 2)
                {
                    count+=1;
                    break;
                }
            }
        }
        return count;
    }
    /// <summary>
    /// No bounds check; id must be 0 to SPEC_SIZE-1.
    /// </summary>
    public static int GetSpec(int id) {
        return _specCount[id];
    }
    /// <summary>
    /// Adds to the current value, so a never-stored -1 plus 1 becomes 0.
    /// </summary>
    public static void AddSpec(int id, int value)
    {
        _specCount[id] = GetSpec(id);
        _specCount[id] += value;
        SaveValues();
    }

    /// <summary>
    /// Returns false for 0 or -1 without saving. Otherwise it decrements, saves, and logs the use
    /// with the current level.
    /// </summary>
    public static bool UseSpec(int id)
    {
        _specCount[id] = GetSpec(id);
        if (_specCount[id] <= 0)
        {
            return false;
        }
        _specCount[id]--;
        SaveValues();

        ApplicationStatistics.UseSpec(id, GameLogic.levelLocationNumber);

        return true;
    }
    #endregion
#region ADD_DAMAGE and Double Coins
    /// <summary>
    /// Also true while in a game with a negative location number, matching the temporary max levels
    /// in GetValue.
    /// </summary>
    public static bool IsAddDamage() {
        return _addDamage || (GameLogic.locationNumber < 0 && GameLogic.inGame);
    }
    public static void AddDamage() {
        _addDamage = true;
        SaveValues();
    }
    public static bool doubleCoins
    {
        get {
            return _doubleCoins;
        }
        // Saves on every assignment, even when the value is unchanged.
        set {
            _doubleCoins = value;
            SaveValues();
        }
    }
    #endregion

#region LOCATION_UNLOCKED
    public static bool WasUnlocked()
    {
        return _wasUnlocked;
    }
    public static void Unlock() {
        _wasUnlocked = true;
        SaveValues();
    }

    /// <summary>
    /// Numbers up to LOCATION_START_END are always unlocked. Higher numbers read the three-element
    /// array directly.
    /// </summary>
    public static bool WasLocationUnlocked(int locationNumber)
    {
        if (locationNumber <= CONST.LOCATION_START_END)
            return true;
        return _unlockedLocation[locationNumber];
    }

    public static void UnlockLocation(int locationNumber)
    {
        _unlockedLocation[locationNumber] = true;
        SaveValues();
    }

    /// <summary>
    /// Scans from 2 downward and unlocks the first location whose predecessor is unlocked, without
    /// checking whether it already was. If LOCATION_START_END is 0 and location 1 is unlocked, it
    /// returns 2. It returns 0 when the loop unlocks nothing.
    /// </summary>
    public static int UnlockNextLocation(bool forStars)
    {
        for (int locationNumber = 2; locationNumber > CONST.LOCATION_START_END; locationNumber--)
        {
            if (WasLocationUnlocked(locationNumber - 1))
            {
                UnlockLocation(locationNumber);

                ApplicationStatistics.OpenLocation((forStars ? "Stars" : "Coins"), locationNumber); // разворк статистика открытие нового уровня(Локации)

                return locationNumber;
            }
        }
        return 0;
    }
    /// <summary>
    /// Unlocks every still-locked location whose star price is met, so one call can open several.
    /// </summary>
    public static void CheckUnlock()
    {
        for (int locationNumber = 2; locationNumber > CONST.LOCATION_START_END; locationNumber--)
        {
            if (!WasLocationUnlocked(locationNumber) && APvDZ_Progress.GetStarCount() >= CONST.LOCATION_START_PRICE[locationNumber])
            {
                UnlockLocation(locationNumber);

                ApplicationStatistics.OpenLocation("Stars", locationNumber); // разворк статистика открытие нового уровня(Локации)
            }
        }
    }
    #endregion
}
