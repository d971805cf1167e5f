/*
 * Stores level progress in PlayerPrefs: the highest unlocked level, the current level, the set of
 * completed levels, several one-time flags and a play counter. A static table maps level numbers 1
 * to 30 to scene names, and its size is the total used by every bounds check. The unlock and
 * current-level setters refuse levels beyond that total, and unlocking never lowers the stored
 * value. Completed levels are loaded lazily into a HashSet on first use. Each newly added level is
 * written back as a semicolon-separated string.
 */
using System;
using System.Collections.Generic;
using Archery;
using UnityEngine;

public class LevelManager
{
    public const string LEVEL_UNLOCKED = "level_unlocked";
    public const string LEVEL_CURRENT = "level_current";
    public const string LEVEL_COMPLETED = "level_completed";
	public const string LEVEL_COST_COIN_TIPS = "level_cost_coin_tips";
	public const string LEVEL_GUIDE = "level_guide";
	public const string LEVEL_COLOR_GUIDE = "level_color_guide";

    /// <summary>
    /// Levels 1 to 3 count as unlocked when nothing is stored yet.
    /// </summary>
    public const int UNLOCKED = 3;

    public const string PLAY_COUNT = "play_count";

    /// <summary>
    /// Null until InitCompletedLevelSet runs; after that it is the in-memory copy read by every
    /// completed-level query.
    /// </summary>
    static HashSet<int> completedLevelSet = null;

    /// <summary>
    /// Keys are play order and values are scene names; the scene order does not follow the numbers
    /// in the names.
    /// </summary>
    static Dictionary<int, string> levelDictionary;

    static LevelManager(){
        levelDictionary = new Dictionary<int, string>();

        levelDictionary.Add(1, "Level_00");
        levelDictionary.Add(2, "Level_03");
        levelDictionary.Add(3, "Level_06");
        levelDictionary.Add(4, "Level_07");
        levelDictionary.Add(5, "Level_17");
        levelDictionary.Add(6, "Level_18");
        levelDictionary.Add(7, "Level_10");
        levelDictionary.Add(8, "Level_11");
        levelDictionary.Add(9, "Level_15");
        levelDictionary.Add(10, "Level_16");
        levelDictionary.Add(11, "Level_04");
        levelDictionary.Add(12, "Level_05");
        levelDictionary.Add(13, "Level_25");
        levelDictionary.Add(14, "Level_26");
        levelDictionary.Add(15, "Level_19");
        levelDictionary.Add(16, "Level_20");
        levelDictionary.Add(17, "Level_09");
        levelDictionary.Add(18, "Level_08");
        levelDictionary.Add(19, "Level_12");
        levelDictionary.Add(20, "Level_13");
        levelDictionary.Add(21, "Level_22");
        levelDictionary.Add(22, "Level_23");
        levelDictionary.Add(23, "Level_30");
        levelDictionary.Add(24, "Level_31");
        levelDictionary.Add(25, "Level_27");
        levelDictionary.Add(26, "Level_28");
        levelDictionary.Add(27, "Level_01");
        levelDictionary.Add(28, "Level_02");
        levelDictionary.Add(29, "Level_14");
        levelDictionary.Add(30, "Level_24");
    }

    public static int GetTotalLevel(){
        return levelDictionary.Count;
    }

    public static int GetUnlockedLevel(){
        return PlayerPrefs.GetInt(LEVEL_UNLOCKED, UNLOCKED);
    }

    public static bool HasLevelUnlocked(int level){
        // With nothing stored, levels 1, 2 and 3 return true and level 4 returns false.
        return level <= GetUnlockedLevel();
    }

    /// <summary>
    /// Only an upper bound is checked; zero or negative levels pass.
    /// </summary>
    public static bool HasMoreLevel(int level){
        if(level > GetTotalLevel()){
            Debug.Log("no more level");
            return false;
        }
        return true;
    }

    public static void SetUnlockedLevel(int level){
        if(!HasMoreLevel(level)){
            return;
        }

        int curUnlocked = GetUnlockedLevel();
        // Never lowers progress: with 10 unlocked, a call with 5 is ignored, while a call with 10
        // rewrites the same value.
        if(level < curUnlocked){
            return;
        }

        PlayerPrefs.SetInt(LEVEL_UNLOCKED, level);
        PlayerPrefs.Save();
    }

    public static void UnlockNextLevel(){
        // From 3 unlocked this stores 4; at 30 the request for 31 fails HasMoreLevel and nothing
        // changes.
        int curUnlocked = GetUnlockedLevel();
        SetUnlockedLevel(curUnlocked + 1);
    }

    public static void UnlockAllLevel(){
        int totalLevel = GetTotalLevel();
        // Unlocks everything up to level 30, the last table entry.
        SetUnlockedLevel(totalLevel);
    }

    public static int GetCurrentLevel(){
        // Defaults to level 1 on a fresh install.
        return PlayerPrefs.GetInt(LEVEL_CURRENT, 1);
    }

    public static void SetCurrentLevel(int level){
        if(!HasMoreLevel(level)){
            return;
        }
        PlayerPrefs.SetInt(LEVEL_CURRENT, level);
        PlayerPrefs.Save();
    }

    public static string GetLevelScence(int level){
        // The dictionary indexer is used directly, so a level outside 1 to 30 throws
        // KeyNotFoundException.
        return levelDictionary[level];
    }

    public static string GetLevelName(int level){
        // Display name built only from the number, e.g. 7 gives "Level-7", independent of the
        // scene name.
        return "Level-" + level;
    }

    public static string GetCurrentLevelScence(){
        int currentLevel = GetCurrentLevel();
        return GetLevelScence(currentLevel);
    }


    private static string GetCompletedLevels(){
        return PlayerPrefs.GetString(LEVEL_COMPLETED, string.Empty);
    }
    private static void SetCompletedLevels(string levelString){
        PlayerPrefs.SetString(LEVEL_COMPLETED, levelString);
        PlayerPrefs.Save();
    }

    private static void InitCompletedLevelSet(){
        // Reads PlayerPrefs only once per run; later calls reuse the set, so values written to
        // PlayerPrefs by other code are not picked up.
        if( completedLevelSet == null){
            completedLevelSet = new HashSet<int>();
            string levels = GetCompletedLevels();
            if(Utils.isStringEmpty(levels)){
                return;
            }
            Debug.Log("levels:" + levels);
            // E.g. "2;5;" splits into "2" and "5", and the empty entry after the trailing
            // separator is dropped; a malformed entry is logged and skipped.
            string[] array = levels.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
            for(int i=0; i<array.Length; ++i){
                try{
                    completedLevelSet.Add(int.Parse(array[i]));
                }catch(Exception e){
                    Debug.LogError(e.Message);
                }
            }
        }
    }

    /// <summary>
    /// Returns the live set rather than a copy, so a caller that changes it changes what
    /// HasLevelCompleted reports, though not what is saved until the next AddCompletedLevel.
    /// </summary>
    public static HashSet<int> GetCompletedLevelSet(){
        InitCompletedLevelSet();
        return completedLevelSet;
    }

    //若不在通关表里，则记录
    public static void AddCompletedLevel(int level){
        InitCompletedLevelSet();

        // An already-recorded level skips the PlayerPrefs write.
        if(completedLevelSet.Contains(level)){
            return;
        }

        completedLevelSet.Add(level);

        // The whole set is rewritten on each new level.
        string levelString = LevelSetToString(completedLevelSet);
        SetCompletedLevels(levelString);
    }

    //判断level是否已经通关
    public static bool HasLevelCompleted(int level){
        InitCompletedLevelSet();
        if(completedLevelSet.Contains(level)){
            return true;
        }
        return false;
    }

    public static string LevelSetToString(HashSet<int> levelSet){
        if(levelSet.Count == 0){
            return string.Empty;
        }
        string result = string.Empty;
        foreach(int level in levelSet){
            // Every number is followed by ';', so {2, 5} gives "2;5;" in the set's enumeration
            // order.
            result = result + level + ";";
        }
        return result;
    }
        
    public static HashSet<int> StringToLevelSet(string levelString){
        // Unlike InitCompletedLevelSet, this throws FormatException to the caller on a non-numeric
        // entry.
        string[] array = levelString.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
        HashSet<int> result = new HashSet<int>();
        for(int i=0; i<array.Length; ++i){
            result.Add(int.Parse(array[i]));
        }
        return result;
    }

	public static void SetLevelCostCoinTipsShown(bool shown){
		PlayerPrefs.SetInt (LEVEL_COST_COIN_TIPS, shown ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public static bool HasLevelCostCoinTipsShown(){
		int show = PlayerPrefs.GetInt (LEVEL_COST_COIN_TIPS, 0);
		// Any nonzero stored value counts as shown; the default 0 means not yet shown.
		return (show != 0);
	}

	public static bool ShouldShowLevelGuide(){
		int level = GetCurrentLevel ();
		// Only levels 1 to 3 qualify, regardless of HasLevelGuideShown.
		return level <= 3;
	}

	public static void SetLevelGuideShown(bool shown){
		PlayerPrefs.SetInt (LEVEL_GUIDE, shown ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public static bool HasLevelGuideShown(){
		int show = PlayerPrefs.GetInt (LEVEL_GUIDE, 0);
		return (show != 0);
	}

	public static void SetLevelColorGuideShown(bool shown){
		PlayerPrefs.SetInt (LEVEL_COLOR_GUIDE, shown ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public static bool HasLevelColorGuideShown(){
		int show = PlayerPrefs.GetInt (LEVEL_COLOR_GUIDE, 0);
		return (show != 0);
	}

    public static int GetPlayCount()
    {
        return PlayerPrefs.GetInt(PLAY_COUNT, 0);
    }

    public static void SetPlayCount(int count)
    {
        PlayerPrefs.SetInt(PLAY_COUNT, count);
        PlayerPrefs.Save();
    }

    public static void IncreasePlayCount()
    {
        int currentCount = GetPlayCount();
        // Read, then write: on a fresh install the first call stores 1.
        SetPlayCount(currentCount + 1);
    }

}
