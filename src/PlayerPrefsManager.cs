/*
 * Persists player progress, currencies, settings and daily-reward state through PlayerPrefsElite,
 * and exposes each stored value as a static property keyed by the string constants below. Most
 * reads go through the GetSecure helpers. These return the stored value only when its verify call
 * passes; otherwise they write and return a default, so a missing or failed entry is reset on
 * first read. Per-level and per-plane records load once into cached lists, which the update
 * methods then keep in step with the stored keys. Many setters post EventDispatcher events after
 * writing, and a few properties are one-shot: reading them deletes the key.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Static, so every property reads and writes storage directly on each access. The only in-memory
/// state is the two cached lists, _playerLevelDataList and _playerPlaneDataList.
/// </summary>
public static class PlayerPrefsManager
{
    #region PLAYER PREFS
    private const string PREFS_FIRST_RUN = "first_run";
    private const string PREFS_VIEW_HELP_DAILY = "view_help_daily";
    private const string PREFS_VIEW_HELP_MAP = "view_help_map";
    private const string PREFS_VIEW_HELP_STAGE = "view_help_stage";
    private const string PREFS_VIEW_HELP_MAIN_PLAY = "view_help_main_play";
    private const string PREFS_SELECTED_LEVEL = "selected_level";
    private const string PREFS_SELECTED_LEVEL_DIFFICULTY = "selected_level_difficulty";
    private const string PREFS_SELECTED_LEVEL_TYPE = "selected_level_type";

    // currency
    private const string PREFS_PLAYER_GOLD = "player_gold";
    private const string PREFS_PLAYER_DIAMOND = "player_diamond";
    private const string PREFS_PLAYER_PURPLE_MEDAL = "player_purple_medal";
    private const string PREFS_PLAYER_ORANGE_MEDAL = "player_orange_medal";
    private const string PREFS_PLAYER_RED_MEDAL = "player_red_medal";
    // game data
    private const string PREFS_SELECTED_AIRPLANE = "selected_airplane";
    private const string PREFS_PLAYER_MAX_LEVEL = "player_max_level";
    /// <summary>
    /// Keys ending in an underscore are prefixes; the code appends a zero-based index, so level 3's
    /// high score lives under this prefix followed by 3.
    /// </summary>
    private const string PREFS_LEVEL_HIGHSCORE = "level_highscore_";
    private const string PREFS_LEVEL_STAR = "level_star_";
    private const string PREFS_LEVEL_DIFF_LOSE_COUNT = "level_diff_lose_count_";
    private const string PREFS_LEVEL_SPECIAL_PREFIX = "special_";
    // setting
    private const string PREFS_SETTINGS_DISABLE_MUSIC = "settings_disable_music";
    private const string PREFS_SETTINGS_DISABLE_SOUND = "settings_disable_sound";
    private const string PREFS_SETTINGS_DISABLE_VIBRATE = "settings_disable_vibrate";
    private const string PREFS_SETTINGS_CONTROL = "settings_control";

    // GameData
    private const string PREFS_PLANE_LEVEL = "plane_level_";
    private const string PREFS_PLANE_STATE = "plane_state_";
    private const string PREFS_PLANE_UNLOCK_SKILL = "plane_unlock_skill_";

    /// <summary>
    /// Keys in this group and the later quick-view, start-from-highscore and unlock-new-level keys
    /// are read by one-shot properties that delete them after reading.
    /// </summary>
    private const string PREFS_VIEWED_LEVEL = "viewed_level";
    private const string PREFS_UNLOCK_NEW_LEVEL = "unlock_new_level";
    private const string PREFS_LOSE_CONTINUOUS = "lose_continuous";
    private const string PREFS_PLAY_COUNT = "play_count";
    private const string PREFS_VIEWED_PLANE = "viewed_plane";

    // pvp
    private const string PREFS_PVP_WIN_STREAK = "pvp_win_streak";
    private const string PREFS_PVP_BEST_WIN_STREAK = "pvp_best_win_streak";
    private const string PREFS_PVP_WIN_COUNT = "pvp_win_count";
    private const string PREFS_PVP_LOSE_COUNT = "pvp_lose_count";
    private const string PREFS_PVP_DRAW_COUNT = "pvp_draw_count";
    private const string PREFS_PVP_BOT = "pvp_bot";
    private const string PREFS_PVP_OPP_NAME = "pvp_opp_name";
    private const string PREFS_PVP_BET_TYPE = "pvp_bet_type";
    private const string PREFS_PVP_BET_VALUE = "pvp_bet_value";

    // pre item
    private const string PREFS_APPLIED_PREITEM_SUPPORT = "applied_preitem_support";
    private const string PREFS_APPLIED_PREITEM_AMMO = "applied_preitem_ammo";
    private const string PREFS_APPLIED_PREITEM_HEALTH = "applied_preitem_health";
    private const string PREFS_APPLIED_PREITEM_SKILL = "applied_preitem_skill";
    private const string PREFS_PLAYER_PREITEM_SUPPORT = "player_preitem_support";
    private const string PREFS_PLAYER_PREITEM_AMMO = "player_preitem_ammo";
    private const string PREFS_PLAYER_PREITEM_HEALTH = "player_preitem_health";
    private const string PREFS_PLAYER_PREITEM_SKILL = "player_preitem_skill";

    // daily
    // Currency
    private const string PREFS_ENERGY = "energy";
    private const string PREFS_LAST_ENERGY_TIME = "last_energy_time";

    private const string PREFS_PLAYER_WIN_COUNT = "player_win_count";
    private const string PREFS_PLAYER_RECEIVED_WIN_GIFT = "player_received_win_gift";
    private const string PREFS_PLAYER_ONLINE_TIME = "player_online_time";
    private const string PREFS_PLAYER_RECEIVED_ONLINE_REWARD = "player_received_online_reward";
    private const string PREFS_PLAYER_MAX_ONLINE_REWARD = "player_max_online_reward";
    private const string PREFS_PLAYER_RECEIVED_INVITE_REWARD = "player_received_invite_reward";
    private const string PREFS_PLAYER_INVITE_FIRENDS = "player_invite_friends";
    private const string PREFS_PLAYER_DAILY_INVITE_FIRENDS = "player_daily_invite_friends";
    private const string PREFS_PLAYER_INVITE_NEXT_FIRENDS = "player_invite_next_friends";
    private const string PREFS_PLAYER_INVITE_NEXT_INVITABLE_FIRENDS = "player_invite_next_invitable_friends";
    private const string PREFS_LOGIN_DAY = "login_day";
    private const string PREFS_LAST_LOGIN = "last_login";
    private const string PREFS_RECEIVED_LOGIN_REWARD = "revceived_login_reward";
    private const string PREFS_SUPPORT_INDEX = "support_index";
    private const string PREFS_HAS_BUY_GOLD = "has_buy_gold";
    private const string PREFS_HAS_BUY_DIAMOND = "has_buy_diamond";
    private const string PREFS_HAS_BUY_ENERGY = "has_buy_energy";
    private const string PREFS_DAILY_BUY_GOLD = "daily_buy_gold";
    private const string PREFS_DAILY_BUY_DIAMOND = "daily_buy_diamond";
    private const string PREFS_DAILY_BUY_ENERGY = "daily_buy_energy";
    private const string PREFS_QUICK_VIEW_SCREEN = "quick_view_screen";
    private const string PREFS_NO_ADS = "no_ads";
    private const string PREFS_STARTER_PACK = "starter_pack";
    private const string PREFS_RATE_POINT = "rate_point";
    private const string PREFS_SEND_FEEDBACK = "send_feedback";
    private const string PREFS_RETENTION = "retention";
    private const string PREFS_TODAY_QUESTS = "today_quests";
    private const string PREFS_ENDLESS_EXTRA_MEMBER = "endless_extra_member";
    private const string PREFS_ENDLESS_START_FROM_HIGHSCORE = "endless_start_from_highscore";
    private const string PREFS_ENDLESS_SELECTED_PLANE_INDEXES = "endless_selected_plane_indexes";
    private const string PREFS_ENDLESS_SCORE = "endless_score";
    private const string PREFS_CAMPAIGN_VERSIONS = "campaign_versions";
    private const string PREFS_ENDLESS_VERSIONS = "endless_versions";
    private const string PREFS_PVP_VERSIONS = "pvp_versions";

    #endregion
    
    /// <summary>
    /// Resolves an int through three cases: a key that exists and verifies is returned as stored; a
    /// key that exists but fails verification is overwritten with defaultValue; a missing key is
    /// created with defaultValue. After any call the key therefore exists, so a later HasKey check
    /// is true. Example: a missing key read with default 1 stores and returns 1.
    /// </summary>
    private static int GetSecureInt(string prefs, int defaultValue = 0)
    {
        if (PlayerPrefs.HasKey(prefs))
        {
            if (PlayerPrefsElite.VerifyInt(prefs))
            {
                return PlayerPrefsElite.GetInt(prefs);
            }
            else
            {
                PlayerPrefsElite.SetInt(prefs, defaultValue);
                return defaultValue;
            }
        }
        else
        {
            PlayerPrefsElite.SetInt(prefs, defaultValue);
            return defaultValue;
        }
    }

    /// <summary>
    /// Same three-way rule as GetSecureInt, for floats: a failed verification or a missing key both
    /// store and return defaultValue.
    /// </summary>
    private static float GetSecureFloat(string prefs, float defaultValue = 0)
    {
        if (PlayerPrefs.HasKey(prefs))
        {
            if (PlayerPrefsElite.VerifyFloat(prefs))
            {
                return PlayerPrefsElite.GetFloat(prefs);
            }
            else
            {
                PlayerPrefsElite.SetFloat(prefs, defaultValue);
                return defaultValue;
            }
        }
        else
        {
            PlayerPrefsElite.SetFloat(prefs, defaultValue);
            return defaultValue;
        }
    }

    /// <summary>
    /// String version of the verify-or-reset rule. The double-valued properties stored as strings,
    /// such as firstRun and lastEnergyTime, rely on it.
    /// </summary>
    private static string GetSecureString(string prefs, string defaultValue = "")
    {
        if (PlayerPrefs.HasKey(prefs))
        {
            if (PlayerPrefsElite.VerifyString(prefs))
            {
                return PlayerPrefsElite.GetString(prefs);
            }
            else
            {
                PlayerPrefsElite.SetString(prefs, defaultValue);
                return defaultValue;
            }
        }
        else
        {
            PlayerPrefsElite.SetString(prefs, defaultValue);
            return defaultValue;
        }
    }

    /// <summary>
    /// Boolean version of the verify-or-reset rule. Unlike the plain PlayerPrefsElite.GetBoolean
    /// calls used by the help and settings flags, it writes the default when the key is missing.
    /// </summary>
    private static bool GetSecureBoolean(string prefs, bool defaultValue = false)
    {
        if (PlayerPrefs.HasKey(prefs))
        {
            if (PlayerPrefsElite.VerifyBoolean(prefs))
            {
                return PlayerPrefsElite.GetBoolean(prefs);
            }
            else
            {
                PlayerPrefsElite.SetBoolean(prefs, defaultValue);
                return defaultValue;
            }
        }
        else
        {
            PlayerPrefsElite.SetBoolean(prefs, defaultValue);
            return defaultValue;
        }
    }

    /// <summary>
    /// A null default becomes an empty array, so a null array is never written or returned from the
    /// fallback paths.
    /// </summary>
    private static int[] GetSecureIntArray(string prefs, int[] defaultValue = null)
    {
        defaultValue = defaultValue ?? new int[0];
        // HasKey is asked of Unity's PlayerPrefs with the same key name that PlayerPrefsElite
        // writes under; the array verify call is shared with the string-array helper.
        if (PlayerPrefs.HasKey(prefs))
        {
            if (PlayerPrefsElite.VerifyArray(prefs))
            {
                return PlayerPrefsElite.GetIntArray(prefs);
            }
            else
            {
                PlayerPrefsElite.SetIntArray(prefs, defaultValue);
                return defaultValue;
            }
        }
        else
        {
            PlayerPrefsElite.SetIntArray(prefs, defaultValue);
            return defaultValue;
        }
    }

    /// <summary>
    /// String-array counterpart of GetSecureIntArray, with an empty array as the null-default
    /// fallback.
    /// </summary>
    private static string[] GetSecureStringArray(string prefs, string[] defaultValue = null)
    {
        defaultValue = defaultValue ?? new string[0];
        if (PlayerPrefs.HasKey(prefs))
        {
            if (PlayerPrefsElite.VerifyArray(prefs))
            {
                return PlayerPrefsElite.GetStringArray(prefs);
            }
            else
            {
                PlayerPrefsElite.SetStringArray(prefs, defaultValue);
                return defaultValue;
            }
        }
        else
        {
            PlayerPrefsElite.SetStringArray(prefs, defaultValue);
            return defaultValue;
        }
    }

    /// <summary>
    /// Stored as the text of a double and parsed back on read. An absent key is written as "-1" and
    /// parses to -1, so -1 means not yet recorded. UpdatePlayerLevelData measures hours since this
    /// value for analytics.
    /// </summary>
    public static double firstRun { get { return Convert.ToDouble(GetSecureString(PREFS_FIRST_RUN, "-1")); } set { PlayerPrefsElite.SetString(PREFS_FIRST_RUN, value.ToString()); } }
    /// <summary>
    /// The help flags and the settings below read with PlayerPrefsElite.GetBoolean directly,
    /// skipping the verify-or-reset path, so reading them never writes a default.
    /// </summary>
    public static bool viewHelpDaily { get { return PlayerPrefsElite.GetBoolean(PREFS_VIEW_HELP_DAILY); } set { PlayerPrefsElite.SetBoolean(PREFS_VIEW_HELP_DAILY, value); } }
    public static bool viewHelpMap { get { return PlayerPrefsElite.GetBoolean(PREFS_VIEW_HELP_MAP); } set { PlayerPrefsElite.SetBoolean(PREFS_VIEW_HELP_MAP, value); } }
    public static bool viewHelpStage { get { return PlayerPrefsElite.GetBoolean(PREFS_VIEW_HELP_STAGE); } set { PlayerPrefsElite.SetBoolean(PREFS_VIEW_HELP_STAGE, value); } }
    public static bool viewHelpMainPlay { get { return PlayerPrefsElite.GetBoolean(PREFS_VIEW_HELP_MAIN_PLAY); } set { PlayerPrefsElite.SetBoolean(PREFS_VIEW_HELP_MAIN_PLAY, value); } }

    /// <summary>
    /// Plain GetInt read, no verify-or-reset, unlike playerMaxLevel below.
    /// </summary>
    public static int selectedLevel { get { return PlayerPrefsElite.GetInt(PREFS_SELECTED_LEVEL); } set { PlayerPrefsElite.SetInt(PREFS_SELECTED_LEVEL, value); } }
    public static int selectedLevelDifficulty { get { return PlayerPrefsElite.GetInt(PREFS_SELECTED_LEVEL_DIFFICULTY); } set { PlayerPrefsElite.SetInt(PREFS_SELECTED_LEVEL_DIFFICULTY, value); } }

    /// <summary>
    /// Number of levels with stored records; playerLevelDataList loads exactly this many entries on
    /// first access.
    /// </summary>
    public static int playerMaxLevel { get { return GetSecureInt(PREFS_PLAYER_MAX_LEVEL, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_MAX_LEVEL, value); } }

    /// <summary>
    /// Cache of per-level records, null until playerLevelDataList is first read.
    /// UpdatePlayerLevelData and IncreasePlayerLevelLoseCount do nothing while it is null.
    /// </summary>
    private static List<PlayerLevelData> _playerLevelDataList;
    /// <summary>
    /// Built once from keys 0 to playerMaxLevel - 1, each with its high score, star count and a
    /// three-entry lose-count array defaulting to zeros. Raising playerMaxLevel later does not
    /// extend the cache; only the two update methods append to it.
    /// </summary>
    public static List<PlayerLevelData> playerLevelDataList
    {
        get
        {
            if (_playerLevelDataList == null)
            {
                _playerLevelDataList = new List<PlayerLevelData>();
                for (int i = 0; i < playerMaxLevel; i++)
                {
                    PlayerLevelData levelData = new PlayerLevelData();
                    levelData.highScore = GetSecureInt(PREFS_LEVEL_HIGHSCORE + i, 0);
                    levelData.star = GetSecureInt(PREFS_LEVEL_STAR + i, 0);
                    // The new int[3] default means each level keeps three lose counters, so diff
                    // indexes elsewhere must stay in 0..2.
                    levelData.diffLoseCounts = GetSecureIntArray(PREFS_LEVEL_DIFF_LOSE_COUNT + i, new int[3]);
                    _playerLevelDataList.Add(levelData);
                }
            }
            return _playerLevelDataList;
        }
    }

    /// <summary>
    /// Merges a finished run into level index, keeping the higher score and higher star count. It
    /// returns true only when the score beats the stored one or the level had no entry yet. It
    /// works only after playerLevelDataList has been read; with a null cache nothing is saved and
    /// it returns false.
    /// </summary>
    public static bool UpdatePlayerLevelData(int score, int star, int index) // return true if is a new record
    {
        bool ret = false;
        // curData starts as the new run and is lowered field by field to the stored best, then
        // replaces the cached entry. Example: stored score 900 and 2 stars, run 700 and 3 stars
        // gives an entry of 900 and 3, and returns false.
        PlayerLevelData curData = new PlayerLevelData();
        curData.highScore = score;
        curData.star = star;
        curData.diffLoseCounts = new int[3];
        List<PlayerLevelData> playerLevelList = _playerLevelDataList;
        if (playerLevelList != null)
        {
            // Known level: compare with the stored record. Otherwise the else branch treats it as
            // a first clear.
            if (index < playerLevelList.Count)
            {
                PlayerLevelData preData = playerLevelList[index];
                if (preData.highScore < score)
                {
                    PlayerPrefsElite.SetInt(PREFS_LEVEL_HIGHSCORE + index, score);
                    ret = true;
                }
                else
                {
                    curData.highScore = preData.highScore;
                }
                if (preData.star < star)
                {
                    PlayerPrefsElite.SetInt(PREFS_LEVEL_STAR + index, star);
                    // A star improvement logs hours since firstRun and the lose count stored at
                    // position star - 1, so star is treated as one-based here.
                    SingletonObject<GameAnalytics>.Instance.LogPassStage(index + 1, star, DateTime.UtcNow.ToJavaTimeStamp().DeltaHour(firstRun), preData.diffLoseCounts[star - 1]);
                }
                else
                {
                    curData.star = preData.star;
                    // No star improvement logs the same pass event with -1 placeholders for the
                    // time and lose-count fields.
                    SingletonObject<GameAnalytics>.Instance.LogPassStage(index + 1, star, -1, -1);
                }
                // Lose counts are carried over unchanged; this method never resets or increments
                // them.
                curData.diffLoseCounts = preData.diffLoseCounts;
                playerLevelList[index] = curData;
            }
            else
            {
                // First record for this level: score, stars and three zero lose counters are all
                // written, and analytics gets a zero lose count.
                PlayerPrefsElite.SetInt(PREFS_LEVEL_HIGHSCORE + index, score);
                PlayerPrefsElite.SetInt(PREFS_LEVEL_STAR + index, star);
                PlayerPrefsElite.SetIntArray(PREFS_LEVEL_DIFF_LOSE_COUNT + index, new int[3]);
                SingletonObject<GameAnalytics>.Instance.LogPassStage(index + 1, star, DateTime.UtcNow.ToJavaTimeStamp().DeltaHour(firstRun), 0);
                // The entry is appended, so its list position matches index only when index equals
                // the current count.
                playerLevelList.Add(curData);
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// Counts a loss at difficulty diff on level index, using the cached list, so it does nothing
    /// until playerLevelDataList has been loaded. diff must lie in 0..2 because each counter array
    /// has three entries.
    /// </summary>
    public static void IncreasePlayerLevelLoseCount(int index, int diff)
    {
        List<PlayerLevelData> playerLevelList = _playerLevelDataList;
        if (playerLevelList != null)
        {
            if (index < playerLevelList.Count)
            {
                PlayerLevelData levelData = playerLevelList[index];
                // Losses below the level's current star count are ignored. Example: a level with 2
                // stars counts a loss at diff 2 but not at diff 1.
                if (diff >= levelData.star)
                {
                    // Incrementing mutates the array inside the cached entry, and the whole array
                    // is then rewritten under the level's key.
                    levelData.diffLoseCounts[diff]++;
                    PlayerPrefsElite.SetIntArray(PREFS_LEVEL_DIFF_LOSE_COUNT + index, levelData.diffLoseCounts);
                    playerLevelList[index] = levelData;
                }
            }
            else
            {
                // Unknown level: creates a zero-score, zero-star record with this one loss,
                // persists all three keys and appends it. As in UpdatePlayerLevelData, the list
                // position matches index only when index equals the count.
                PlayerLevelData newLevelData = new PlayerLevelData();
                newLevelData.diffLoseCounts = new int[3];
                newLevelData.diffLoseCounts[diff]++;
                PlayerPrefsElite.SetInt(PREFS_LEVEL_HIGHSCORE + index, newLevelData.highScore);
                PlayerPrefsElite.SetInt(PREFS_LEVEL_STAR + index, newLevelData.star);
                PlayerPrefsElite.SetIntArray(PREFS_LEVEL_DIFF_LOSE_COUNT + index, newLevelData.diffLoseCounts);
                playerLevelList.Add(newLevelData);
            }
        }
    }

    /// <summary>
    /// Sums high scores over the cached level list, loading it first if needed. The double total
    /// avoids int overflow across many levels.
    /// </summary>
    public static double PlayerTotalScore()
    {
        double total = 0;
        foreach (PlayerLevelData data in playerLevelDataList)
        {
            total += data.highScore;
        }
        return total;
    }

    /// <summary>
    /// Sums stars over the cached level list; an empty list gives 0.
    /// </summary>
    public static int PlayerTotalStar()
    {
        int total = 0;
        foreach (PlayerLevelData data in playerLevelDataList)
        {
            total += data.star;
        }
        return total;
    }

    public static int loseContinuous { get { return GetSecureInt(PREFS_LOSE_CONTINUOUS, 0); } set { PlayerPrefsElite.SetInt(PREFS_LOSE_CONTINUOUS, value); } }
    public static int playCount { get { return GetSecureInt(PREFS_PLAY_COUNT, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAY_COUNT, value); } }
    /// <summary>
    /// One-shot: the stored value is returned once and its key deleted, so the next read falls back
    /// to playerMaxLevel until the setter runs again.
    /// </summary>
    public static int viewedLevel { get { if (PlayerPrefs.HasKey(PREFS_VIEWED_LEVEL)) { int view = PlayerPrefsElite.GetInt(PREFS_VIEWED_LEVEL); PlayerPrefsElite.DeleteSecureKey(PREFS_VIEWED_LEVEL); return view; } else { return playerMaxLevel; } } set { PlayerPrefsElite.SetInt(PREFS_VIEWED_LEVEL, value); } }
    /// <summary>
    /// One-shot flag: reading returns the stored value and deletes the key, so a second read gives
    /// false.
    /// </summary>
    public static bool unlockNewLevel { get { if (PlayerPrefs.HasKey(PREFS_UNLOCK_NEW_LEVEL)) { bool view = GetSecureBoolean(PREFS_UNLOCK_NEW_LEVEL, false); PlayerPrefsElite.DeleteSecureKey(PREFS_UNLOCK_NEW_LEVEL); return view; } else { return false; } } set { PlayerPrefsElite.SetBoolean(PREFS_UNLOCK_NEW_LEVEL, value); } }
    public static bool extraMember { get { return GetSecureBoolean(PREFS_ENDLESS_EXTRA_MEMBER, false); } set { PlayerPrefsElite.SetBoolean(PREFS_ENDLESS_EXTRA_MEMBER, value); } }
    /// <summary>
    /// One-shot like unlockNewLevel: true is returned at most once per set.
    /// </summary>
    public static bool startFromHighScore { get { if (PlayerPrefs.HasKey(PREFS_ENDLESS_START_FROM_HIGHSCORE)) { bool view = GetSecureBoolean(PREFS_ENDLESS_START_FROM_HIGHSCORE, false); PlayerPrefsElite.DeleteSecureKey(PREFS_ENDLESS_START_FROM_HIGHSCORE); return view; } else { return false; } } set { PlayerPrefsElite.SetBoolean(PREFS_ENDLESS_START_FROM_HIGHSCORE, value); } }
    /// <summary>
    /// Empty array when unset, since GetSecureIntArray substitutes an empty default.
    /// </summary>
    public static int[] selectedPlaneIndexes { get { return GetSecureIntArray(PREFS_ENDLESS_SELECTED_PLANE_INDEXES); } set { PlayerPrefsElite.SetIntArray(PREFS_ENDLESS_SELECTED_PLANE_INDEXES, value); } }
    public static int endlessScore { get { return GetSecureInt(PREFS_ENDLESS_SCORE, 0); } set { PlayerPrefsElite.SetInt(PREFS_ENDLESS_SCORE, value); } }
    public static int pvpWinStreak { get { return GetSecureInt(PREFS_PVP_WIN_STREAK, 0); } set { PlayerPrefsElite.SetInt(PREFS_PVP_WIN_STREAK, value); } }
    /// <summary>
    /// The setter stores the larger of the new value and the current best, so this can only grow.
    /// Example: best 5, set 3, stays 5; set 8, becomes 8.
    /// </summary>
    public static int pvpBestWinStreak { get { return GetSecureInt(PREFS_PVP_BEST_WIN_STREAK, 0); } set { PlayerPrefsElite.SetInt(PREFS_PVP_BEST_WIN_STREAK, Mathf.Max(value, pvpBestWinStreak)); } }
    public static int pvpWinCount { get { return GetSecureInt(PREFS_PVP_WIN_COUNT, 0); } set { PlayerPrefsElite.SetInt(PREFS_PVP_WIN_COUNT, value); } }
    public static int pvpLoseCount { get { return GetSecureInt(PREFS_PVP_LOSE_COUNT, 0); } set { PlayerPrefsElite.SetInt(PREFS_PVP_LOSE_COUNT, value); } }
    public static int pvpDrawCount { get { return GetSecureInt(PREFS_PVP_DRAW_COUNT, 0); } set { PlayerPrefsElite.SetInt(PREFS_PVP_DRAW_COUNT, value); } }
    public static int pvpRandomBot { get { return GetSecureInt(PREFS_PVP_BOT, 0); } set { PlayerPrefsElite.SetInt(PREFS_PVP_BOT, value); } }
    public static string pvpOppName { get { return GetSecureString(PREFS_PVP_OPP_NAME, string.Empty); } set { PlayerPrefsElite.SetString(PREFS_PVP_OPP_NAME, value); } }
    /// <summary>
    /// A bet is split over two keys, the currency type as its int and the amount. An unset bet
    /// reads as type 0 with value 0.
    /// </summary>
    public static GameCurrency pvpBet { get { return new GameCurrency((GameCurrencyType)GetSecureInt(PREFS_PVP_BET_TYPE, 0), GetSecureInt(PREFS_PVP_BET_VALUE, 0)); } set { PlayerPrefsElite.SetInt(PREFS_PVP_BET_TYPE, (int)value.type); PlayerPrefsElite.SetInt(PREFS_PVP_BET_VALUE, value.value); } }
    /// <summary>
    /// Currency setters post a change event after every write, even when the value is unchanged;
    /// AddMoney writes through these.
    /// </summary>
    private static int gold { get { return GetSecureInt(PREFS_PLAYER_GOLD, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_GOLD, value); SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerGoldChanged, null); } }
    private static int diamond { get { return GetSecureInt(PREFS_PLAYER_DIAMOND, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_DIAMOND, value); SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerDiamondChanged, null); } }
    /// <summary>
    /// First read, with no key, fills energy to DataManager.maxEnergy and stores it, so a new
    /// player starts full.
    /// </summary>
    private static int energy
    {
        get
        {
            if (!PlayerPrefs.HasKey(PREFS_ENERGY))
            {
                PlayerPrefsElite.SetInt(PREFS_ENERGY, SingletonScriptableObject<DataManager>.Instance.maxEnergy);
                return SingletonScriptableObject<DataManager>.Instance.maxEnergy;
            }
            else
            {
                return GetSecureInt(PREFS_ENERGY, 0);
            }
        }
        set
        {
            // All pending notifications are cleared before rescheduling, so a change that
            // schedules nothing below leaves none pending.
            LocalNotificationManager.Instance.Clear();
            // The refill clock restarts on any gain, or on a drop from at or above max to below
            // it. A drop that stays below max keeps the old clock so partial refill progress is
            // kept. Example: max 5, energy 5, set 4 resets; energy 3, set 2 does not.
            if (value > energy || (value < SingletonScriptableObject<DataManager>.Instance.maxEnergy && energy >= SingletonScriptableObject<DataManager>.Instance.maxEnergy))
            {
                // Must run before the notification span below, which measures seconds since
                // lastEnergyTime; after a reset that span starts from the restarted clock.
                lastEnergyTime = Singleton<NetworkSync>.Instance.currentTime;
            }
            // No notification is scheduled for a drop that still leaves energy at or above max.
            // Example: max 5, energy 7, set 6.
            if (value > energy || value < SingletonScriptableObject<DataManager>.Instance.maxEnergy)
            {
                // The notification fires when refill should reach max, counted from the refill
                // clock. For example, max 5, new value 3, 300 seconds per point and 100 seconds
                // since lastEnergyTime give 500 seconds. At or above max (only on a gain) the span
                // is zero or negative.
                LocalNotificationManager.Instance.CreateNotification(NotiType.FullEnergy, TimeSpan.FromSeconds((SingletonScriptableObject<DataManager>.Instance.maxEnergy - value) * SingletonScriptableObject<DataManager>.Instance.energyDeltaSec - Singleton<NetworkSync>.Instance.currentTime.DeltaSecond(lastEnergyTime)));
            }
            // The write comes after both comparisons because each read of energy in them returns
            // the stored, pre-change value.
            PlayerPrefsElite.SetInt(PREFS_ENERGY, value);
            SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerEnergyChanged, null);
        }
    }

    private static int purpleMedal { get { return GetSecureInt(PREFS_PLAYER_PURPLE_MEDAL, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_PURPLE_MEDAL, value); } }
    private static int orangeMedal { get { return GetSecureInt(PREFS_PLAYER_ORANGE_MEDAL, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_ORANGE_MEDAL, value); } }
    private static int redMedal { get { return GetSecureInt(PREFS_PLAYER_RED_MEDAL, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_RED_MEDAL, value); } }
    /// <summary>
    /// Refill clock, stored as the text of a double in the same units as NetworkSync.currentTime;
    /// -1 when never set.
    /// </summary>
    public static double lastEnergyTime { get { return Convert.ToDouble(GetSecureString(PREFS_LAST_ENERGY_TIME, "-1")); } set { PlayerPrefsElite.SetString(PREFS_LAST_ENERGY_TIME, value.ToString()); } }

    /// <summary>
    /// Unknown currency types read as 0.
    /// </summary>
    public static int GetMoneyWithType(GameCurrencyType type)
    {
        switch (type)
        {
            case GameCurrencyType.Gold: return gold;
            case GameCurrencyType.Diamond: return diamond;
            case GameCurrencyType.Energy: return energy;
            case GameCurrencyType.OrangeMedal: return orangeMedal;
            case GameCurrencyType.PurpleMedal: return purpleMedal;
            case GameCurrencyType.RedMedal: return redMedal;
            default: return 0;
        }
    }


    /// <summary>
    /// Convenience overload that unpacks a GameCurrency.
    /// </summary>
    public static void AddMoney(GameCurrency delta, int multiply = 1)
    {
        AddMoney(delta.type, delta.value, multiply);
    }

    /// <summary>
    /// Adds value times multiply through each currency's property, so the matching setter side
    /// effects run, such as events and the energy notification. Negative values subtract, and
    /// unknown types are ignored. Example: Gold, 50, multiply 2 adds 100.
    /// </summary>
    public static void AddMoney(GameCurrencyType type, int value, int multiply = 1)
    {
        switch (type)
        {
            case GameCurrencyType.Gold:
                gold += value * multiply;
                break;
            case GameCurrencyType.Diamond:
                diamond += value * multiply;
                break;
            case GameCurrencyType.Energy:
                energy += value * multiply;
                break;
            case GameCurrencyType.PurpleMedal:
                purpleMedal += value * multiply;
                break;
            case GameCurrencyType.OrangeMedal:
                orangeMedal += value * multiply;
                break;
            case GameCurrencyType.RedMedal:
                redMedal += value * multiply;
                break;
        }
    }

    /// <summary>
    /// Besides storing the flag, the music setter enables or disables SoundManager's music source
    /// at once.
    /// </summary>
    public static bool disableMusic { get { return PlayerPrefsElite.GetBoolean(PREFS_SETTINGS_DISABLE_MUSIC); } set { PlayerPrefsElite.SetBoolean(PREFS_SETTINGS_DISABLE_MUSIC, value); SoundManager.instance.musicSource.enabled = !value; } }
    public static bool disableSound { get { return PlayerPrefsElite.GetBoolean(PREFS_SETTINGS_DISABLE_SOUND); } set { PlayerPrefsElite.SetBoolean(PREFS_SETTINGS_DISABLE_SOUND, value); } }
    public static bool disableVibrate { get { return PlayerPrefsElite.GetBoolean(PREFS_SETTINGS_DISABLE_VIBRATE); } set { PlayerPrefsElite.SetBoolean(PREFS_SETTINGS_DISABLE_VIBRATE, value); } }
    /// <summary>
    /// Stored as the enum's int value.
    /// </summary>
    public static GameControl gameControl { get { return (GameControl)PlayerPrefsElite.GetInt(PREFS_SETTINGS_CONTROL); } set { PlayerPrefsElite.SetInt(PREFS_SETTINGS_CONTROL, (int)value); } }
    /// <summary>
    /// Changing the selected plane posts OnPlayerPlaneChanged.
    /// </summary>
    public static int selectedAirplane { get { return GetSecureInt(PREFS_SELECTED_AIRPLANE, 0); } set { PlayerPrefsElite.SetInt(PREFS_SELECTED_AIRPLANE, value); SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerPlaneChanged, null); } }

    /// <summary>
    /// Cache of per-plane records, null until playerPlaneDataList is first read.
    /// </summary>
    private static List<PlaneSpec> _playerPlaneDataList;
    /// <summary>
    /// Builds one entry per plane in DataManager.playerPlanes from keys 0 to Length - 1, defaulting
    /// to level 0, state 0 and no unlocked skill. It is cached afterwards.
    /// </summary>
    public static List<PlaneSpec> playerPlaneDataList
    {
        get
        {
            if (_playerPlaneDataList == null)
            {
                _playerPlaneDataList = new List<PlaneSpec>();
                for (int i = 0; i < SingletonScriptableObject<DataManager>.Instance.playerPlanes.Length; i++)
                {
                    PlaneSpec planeData = new PlaneSpec();
                    planeData.currentLevel = GetSecureInt(PREFS_PLANE_LEVEL + i, 0);
                    planeData.state = (PlaneSpec.PlayerPlaneState)GetSecureInt(PREFS_PLANE_STATE + i, 0);
                    planeData.unlockSkill = GetSecureBoolean(PREFS_PLANE_UNLOCK_SKILL + i, false);
                    _playerPlaneDataList.Add(planeData);
                }
            }
            return _playerPlaneDataList;
        }
    }

    /// <summary>
    /// Writes the three plane keys first, then syncs the cache. If the cache is not loaded yet, the
    /// getter loads it from the just-written keys. An index past the end is appended, then
    /// OnPlayerPlaneStateChanged is posted with the index.
    /// </summary>
    public static void UpdatePlayerPlane(int index, int level, PlaneSpec.PlayerPlaneState state, bool unlockSkill)
    {
        PlayerPrefsElite.SetInt(PREFS_PLANE_LEVEL + index, level);
        PlayerPrefsElite.SetInt(PREFS_PLANE_STATE + index, (int)state);
        PlayerPrefsElite.SetBoolean(PREFS_PLANE_UNLOCK_SKILL + index, unlockSkill);
        PlaneSpec updateData = new PlaneSpec();
        updateData.currentLevel = level;
        updateData.state = state;
        updateData.unlockSkill = unlockSkill;
        if (playerPlaneDataList != null)
        {
            if (index < playerPlaneDataList.Count)
            {
                playerPlaneDataList[index] = updateData;
            }
            else
            {
                playerPlaneDataList.Add(updateData);
            }
        }
        SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerPlaneStateChanged, index);
    }

    /// <summary>
    /// One-shot: returns and deletes the stored plane index; when absent it falls back to
    /// selectedAirplane.
    /// </summary>
    public static int viewedPlane { get { if (PlayerPrefs.HasKey(PREFS_VIEWED_PLANE)) { int view = PlayerPrefsElite.GetInt(PREFS_VIEWED_PLANE); PlayerPrefsElite.DeleteSecureKey(PREFS_VIEWED_PLANE); return view; } else { return selectedAirplane; } } set { PlayerPrefsElite.SetInt(PREFS_VIEWED_PLANE, value); } }

    public static float appliedPreItemSupport { get { return GetSecureFloat(PREFS_APPLIED_PREITEM_SUPPORT, 0f); } set { PlayerPrefsElite.SetFloat(PREFS_APPLIED_PREITEM_SUPPORT, value); } }
    public static float appliedPreItemAmmo { get { return GetSecureFloat(PREFS_APPLIED_PREITEM_AMMO, 0f); } set { PlayerPrefsElite.SetFloat(PREFS_APPLIED_PREITEM_AMMO, value); } }
    public static float appliedPreItemHealth { get { return GetSecureFloat(PREFS_APPLIED_PREITEM_HEALTH, 0f); } set { PlayerPrefsElite.SetFloat(PREFS_APPLIED_PREITEM_HEALTH, value); } }
    public static float appliedPreItemSkill { get { return GetSecureFloat(PREFS_APPLIED_PREITEM_SKILL, 0f); } set { PlayerPrefsElite.SetFloat(PREFS_APPLIED_PREITEM_SKILL, value); } }
    public static int playerPreItemAmmo { get { return GetSecureInt(PREFS_PLAYER_PREITEM_AMMO, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_PREITEM_AMMO, value); SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerPreItemAmmoChanged, null); } }
    public static int playerPreItemHealth { get { return GetSecureInt(PREFS_PLAYER_PREITEM_HEALTH, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_PREITEM_HEALTH, value); SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerPreItemHealthChanged, null); } }
    public static int playerPreItemSkill { get { return GetSecureInt(PREFS_PLAYER_PREITEM_SKILL, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_PREITEM_SKILL, value); SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerPreItemSkillChanged, null); } }

    public static int winCount { get { return GetSecureInt(PREFS_PLAYER_WIN_COUNT, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_WIN_COUNT, value); } }
    public static int receivedWinGift { get { return GetSecureInt(PREFS_PLAYER_RECEIVED_WIN_GIFT, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_RECEIVED_WIN_GIFT, value); } }
    public static double onlineTime { get { return Convert.ToDouble(GetSecureString(PREFS_PLAYER_ONLINE_TIME, "0")); } set { PlayerPrefsElite.SetString(PREFS_PLAYER_ONLINE_TIME, value.ToString()); } }
    /// <summary>
    /// Pads the stored array with zeros up to maxOnlineReward entries; longer arrays are left as
    /// they are. Example: stored [1, 0], max 4, gives [1, 0, 0, 0]. The padding is not saved until
    /// the setter runs.
    /// </summary>
    public static int[] receivedOnlineReward
    {
        get
        {
            int[] data = GetSecureIntArray(PREFS_PLAYER_RECEIVED_ONLINE_REWARD);
            if (data.Length < maxOnlineReward)
            {
                data = data.Concat(new int[maxOnlineReward - data.Length]).ToArray();
            }
            return data;
        }
        set
        {
            PlayerPrefsElite.SetIntArray(PREFS_PLAYER_RECEIVED_ONLINE_REWARD, value);
            SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerOnlineRewardReceived, null);
        }
    }
    /// <summary>
    /// Defaults to 0, which leaves receivedOnlineReward unpadded.
    /// </summary>
    public static int maxOnlineReward { get { return GetSecureInt(PREFS_PLAYER_MAX_ONLINE_REWARD); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_MAX_ONLINE_REWARD, value); } }


    /// <summary>
    /// Defaults to 1 when unset.
    /// </summary>
    public static int loginDay { get { return GetSecureInt(PREFS_LOGIN_DAY, 1); } set { PlayerPrefsElite.SetInt(PREFS_LOGIN_DAY, value); } }
    /// <summary>
    /// Stored as the text of a double; -1 when never set.
    /// </summary>
    public static double lastLogin { get { return Convert.ToDouble(GetSecureString(PREFS_LAST_LOGIN, "-1")); } set { PlayerPrefsElite.SetString(PREFS_LAST_LOGIN, value.ToString()); } }
    public static int receivedLoginReward { get { return GetSecureInt(PREFS_RECEIVED_LOGIN_REWARD, 0); } set { PlayerPrefsElite.SetInt(PREFS_RECEIVED_LOGIN_REWARD, value); SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerDailyRewardReceived, null); } }
    /// <summary>
    /// The purchase flags post their event on every set.
    /// </summary>
    public static bool hasBuyGold { get { return GetSecureBoolean(PREFS_HAS_BUY_GOLD, false); } set { PlayerPrefsElite.SetBoolean(PREFS_HAS_BUY_GOLD, value); SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPurchaseGold, null); } }
    public static bool hasBuyDiamond { get { return GetSecureBoolean(PREFS_HAS_BUY_DIAMOND, false); } set { PlayerPrefsElite.SetBoolean(PREFS_HAS_BUY_DIAMOND, value); SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPurchaseDiamond, null); } }
    public static bool hasBuyEnergy { get { return GetSecureBoolean(PREFS_HAS_BUY_ENERGY, false); } set { PlayerPrefsElite.SetBoolean(PREFS_HAS_BUY_ENERGY, value); SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPurchaseEnergy, null); } }


    public static bool dailyBuyGold { get { return GetSecureBoolean(PREFS_DAILY_BUY_GOLD, false); } set { PlayerPrefsElite.SetBoolean(PREFS_DAILY_BUY_GOLD, value); } }
    public static bool dailyBuyDiamond { get { return GetSecureBoolean(PREFS_DAILY_BUY_DIAMOND, false); } set { PlayerPrefsElite.SetBoolean(PREFS_DAILY_BUY_DIAMOND, value); } }
    public static bool dailyBuyEnergy { get { return GetSecureBoolean(PREFS_DAILY_BUY_ENERGY, false); } set { PlayerPrefsElite.SetBoolean(PREFS_DAILY_BUY_ENERGY, value); } }
    public static int receivedInviteReward { get { return GetSecureInt(PREFS_PLAYER_RECEIVED_INVITE_REWARD, 0); } set { PlayerPrefsElite.SetInt(PREFS_PLAYER_RECEIVED_INVITE_REWARD, value); } }
    public static string[] inviteFriends { get { return GetSecureStringArray(PREFS_PLAYER_INVITE_FIRENDS); } set { PlayerPrefsElite.SetStringArray(PREFS_PLAYER_INVITE_FIRENDS, value); } }
    public static string[] dailyInviteFriends { get { return GetSecureStringArray(PREFS_PLAYER_DAILY_INVITE_FIRENDS); } set { PlayerPrefsElite.SetStringArray(PREFS_PLAYER_DAILY_INVITE_FIRENDS, value); } }
    public static string nextFriends { get { return GetSecureString(PREFS_PLAYER_INVITE_NEXT_FIRENDS, string.Empty); } set { PlayerPrefsElite.SetString(PREFS_PLAYER_INVITE_NEXT_FIRENDS, value); } }
    public static string nextInvitableFriends { get { return GetSecureString(PREFS_PLAYER_INVITE_NEXT_INVITABLE_FIRENDS, string.Empty); } set { PlayerPrefsElite.SetString(PREFS_PLAYER_INVITE_NEXT_INVITABLE_FIRENDS, value); } }
    public static int[] todayQuests { get { return GetSecureIntArray(PREFS_TODAY_QUESTS); } set { PlayerPrefsElite.SetIntArray(PREFS_TODAY_QUESTS, value); } }
    /// <summary>
    /// One-shot: returns the stored screen once and deletes the key; otherwise
    /// QuickViewScreen.None.
    /// </summary>
    public static QuickViewScreen quickViewScreen { get { if (PlayerPrefs.HasKey(PREFS_QUICK_VIEW_SCREEN)) { QuickViewScreen view = (QuickViewScreen)PlayerPrefsElite.GetInt(PREFS_QUICK_VIEW_SCREEN); PlayerPrefsElite.DeleteSecureKey(PREFS_QUICK_VIEW_SCREEN); return view; } else { return QuickViewScreen.None; } } set { PlayerPrefsElite.SetInt(PREFS_QUICK_VIEW_SCREEN, (int)value); } }
    public static bool noAd { get { return GetSecureBoolean(PREFS_NO_ADS); } set { PlayerPrefsElite.SetBoolean(PREFS_NO_ADS, value); } }
    public static bool starterPack { get { return GetSecureBoolean(PREFS_STARTER_PACK); } set { PlayerPrefsElite.SetBoolean(PREFS_STARTER_PACK, value); } }
    /// <summary>
    /// Defaults to 4 when unset.
    /// </summary>
    public static int ratePoint { get { return GetSecureInt(PREFS_RATE_POINT, 4); } set { PlayerPrefsElite.SetInt(PREFS_RATE_POINT, value); } }
    public static bool sendFeedback { get { return GetSecureBoolean(PREFS_SEND_FEEDBACK); } set { PlayerPrefsElite.SetBoolean(PREFS_SEND_FEEDBACK, value); } }
    public static int retentionIndex { get { return GetSecureInt(PREFS_RETENTION); } set { PlayerPrefsElite.SetInt(PREFS_RETENTION, value); } }
    public static int[] campaignVersions { get { return GetSecureIntArray(PREFS_CAMPAIGN_VERSIONS); } set { PlayerPrefsElite.SetIntArray(PREFS_CAMPAIGN_VERSIONS, value); } }
    public static int[] endlessVersions { get { return GetSecureIntArray(PREFS_ENDLESS_VERSIONS); } set { PlayerPrefsElite.SetIntArray(PREFS_ENDLESS_VERSIONS, value); } }
    public static int[] pvpVersions { get { return GetSecureIntArray(PREFS_PVP_VERSIONS); } set { PlayerPrefsElite.SetIntArray(PREFS_PVP_VERSIONS, value); } }


    /// <summary>
    /// Generic accessors for keys not covered by a property; they use the same storage and
    /// verify-or-reset rules.
    /// </summary>
    public static void SetIntValue(string key, int value)
    {
        PlayerPrefsElite.SetInt(key, value);
    }

    public static int GetIntValue(string key, int defaultValue = 0)
    {
        return GetSecureInt(key, defaultValue);
    }

    /// <summary>
    /// Read-modify-write through GetIntValue, so a missing or unverified key counts as 0 and is
    /// reset first. Example: stored 10, value 3, multiply 2, gives 16.
    /// </summary>
    public static void AddIntValue(string key, int value, int multiply = 1)
    {
        PlayerPrefsElite.SetInt(key, GetIntValue(key) + multiply * value);
    }

    public static void SetBoolValue(string key, bool value)
    {
        PlayerPrefsElite.SetBoolean(key, value);
    }

    /// <summary>
    /// A missing or unverified key stores and returns defaultValue.
    /// </summary>
    public static bool GetBoolValue(string key, bool defaultValue = false)
    {
        return GetSecureBoolean(key, defaultValue);
    }
}
