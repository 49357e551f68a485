using System;

/// <summary>
/// The built-in levels in their play order, achievement objects for built-in and custom levels, and the
/// saving of finished levels and medals when a level is finished.
/// </summary>
public class GUILevelDatabase
{
    private static readonly string[] LEVEL_NAMES = { "level_1", "level_2", "level_3", "level_4", "MountainExtreme_1", "MountainExtreme_2" };

    private static readonly GUILevelDatabase s_instance = new GUILevelDatabase();

    /// <summary>
    /// The one level database.
    /// </summary>
    public static GUILevelDatabase Instance
    {
        get { return s_instance; }
    }

    /// <summary>
    /// Number of built-in levels.
    /// </summary>
    public int LevelCount
    {
        get { return LEVEL_NAMES.Length; }
    }

    /// <summary>
    /// True if p_levelName is the name of a built-in level.
    /// </summary>
    public bool IsBuiltInLevel(string p_levelName)
    {
        return Array.IndexOf(LEVEL_NAMES, p_levelName) >= 0;
    }

    /// <summary>
    /// Name of the built-in level with the index p_index.
    /// </summary>
    public string GetLevelName(int p_index)
    {
        return LEVEL_NAMES[p_index];
    }

    /// <summary>
    /// New achievement objects of all built-in levels, in play order.
    /// </summary>
    public GUILevelAchievements[] GetLevels()
    {
        GUILevelAchievements[] levels = new GUILevelAchievements[LEVEL_NAMES.Length];
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = GetCustomLevel(LEVEL_NAMES[i]);
        }
        return levels;
    }

    /// <summary>
    /// For each built-in level (in the order of GetLevels) whether it was ever finished.
    /// </summary>
    public bool[] GetLevelIsFinishedStates()
    {
        bool[] states = new bool[LEVEL_NAMES.Length];
        for (int i = 0; i < states.Length; i++)
        {
            states[i] = GetCustomLevelIsFinishedState(LEVEL_NAMES[i]);
        }
        return states;
    }

    /// <summary>
    /// A new achievement object of the level p_levelName; finishing it saves the result.
    /// </summary>
    public GUILevelAchievements GetCustomLevel(string p_levelName)
    {
        return new GUILevelAchievements(p_levelName, OnLevelFinished);
    }

    /// <summary>
    /// Whether the level p_levelName was ever finished.
    /// </summary>
    public bool GetCustomLevelIsFinishedState(string p_levelName)
    {
        return DB.GetBool(DBVars.IsLevelFinished(p_levelName));
    }

    /// <summary>
    /// What follows the level being played: the index of the next built-in level, -2 for the community levels
    /// window after the last built-in level, -3 for a random downloaded level after a custom level, and -1 for
    /// nothing when the level was started from the level editor.
    /// </summary>
    public int GetNextLevelIndex()
    {
        if (LevelLoader.LevelLoadedFromScene == MyConst.Scenes.LEVEL_EDITOR)
        {
            return -1;
        }
        int index = Array.IndexOf(LEVEL_NAMES, LevelLoader.LevelToLoad);
        if (index < 0)
        {
            return -3;
        }
        return index + 1 < LEVEL_NAMES.Length ? index + 1 : -2;
    }

    private static void OnLevelFinished(GUILevelAchievements p_level)
    {
        DB.SetBool(DBVars.IsLevelFinished(p_level.LevelName), true);

        DBVar<int> medalsVar = DBVars.Medals(DatabaseHelper.GetHighscoreTableName(p_level.LevelName, p_level.GuiType));
        int medals = p_level.IsGoldMedal ? 3 : p_level.IsSilverMedal ? 2 : p_level.IsBronzeMedal ? 1 : 0;
        if (medals > DB.GetInt(medalsVar))
        {
            DB.SetInt(medalsVar, medals);
        }

        int medalXP = (p_level.IsNewBronzeMedal ? UtilityRPG.XPforBronze : 0) + (p_level.IsNewSilverMedal ? UtilityRPG.XPforSilver : 0) + (p_level.IsNewGoldMedal ? UtilityRPG.XPforGold : 0);
        if (medalXP > 0)
        {
            PlayerLevel.RewardXP(medalXP);
        }
    }
}
