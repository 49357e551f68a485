/*
 * Keeps the player's level progress between sessions. The constructor reads the saved level and XP
 * and works out the XP threshold for that level. RewardXP builds such a snapshot and adds the
 * reward. It carries any excess through as many level-ups as the reward covers, then saves the new
 * level and the leftover XP. IsNextLevel is a static flag that is set on level-up and never
 * cleared by this class.
 */
using UnityEngine;

/// <summary>
/// Manages the player level.
/// </summary>
public class PlayerLevel {
    /// <summary>
    /// Returns true if the player is at the beginning of a new level.
    /// </summary>
    private static bool s_isNextLevel = false;
    public static bool IsNextLevel {
        get {
            return s_isNextLevel;
        }
        set {
            s_isNextLevel = value;
        }
    }

    /// <summary>
    /// Returns the current level.
    /// </summary>
    public int Level {
        get {
            return m_level;
        }
    }
    private int m_level;

    /// <summary>
    /// Returns the amount of xp the player has.
    /// </summary>
    public int LevelXP {
        get {
            return m_levelXP;
        }
    }
    private int m_levelXP;

    /// <summary>
    /// Returns the amout of xp the player needs to complete
    /// his current level.
    /// </summary>
    public int LevelXPNeeded {
        get {
            return m_levelXPNeeded;
        }
    }
    private int m_levelXPNeeded;

    //-----------------------------------------
    //-----------------------------------------
    //-----------------------------------------

    // CONSTRUCTOR
    public PlayerLevel() {
        m_level = DB.GetInt(DBVars.Level);
        m_levelXP = DatabaseHelper.GetXP();
        m_levelXPNeeded = GetXPNeeded(m_level);
    }

    /// <summary>
    /// Rewards the player with xp.
    /// </summary>
    public static void RewardXP(int rewardXP) {

        // update player global rank
        PlayerGlobalRank.Add(rewardXP);

        // update player level
        PlayerLevel playerLevel = new PlayerLevel();

        int level         = playerLevel.Level;
        int levelXPNeeded = playerLevel.LevelXPNeeded;
        int levelXP       = playerLevel.LevelXP + rewardXP;
        // Loops so that one large reward can cross several levels; e.g. level 1 with 300 XP plus a
        // reward of 100 gives 400 ≥ 341, so the player reaches level 2 with 59 XP left, and the
        // new threshold of 897 ends the loop.
        while (levelXP >= levelXPNeeded) {
            // new level
            IsNextLevel = true;

            level++;

            levelXP -= levelXPNeeded;

            levelXPNeeded = GetXPNeeded(level);
        }

        // The level is written only when it changed, but the leftover XP is always saved.
        if (level != playerLevel.Level) {
            DB.SetInt(DBVars.Level, level);
        }
        DatabaseHelper.SetXP(levelXP);
    }

    /// <summary>
    /// Returns the sum of xp needed to reach the specific level
    /// </summary>
    public static int GetXPSum(int p_level) {
        int sum = 0;
        // Adds thresholds from p_level down to 2, so level 1's threshold is never included; e.g.
        // GetXPSum(3) = 1323 + 897 = 2220, and any p_level of 1 or less returns 0.
        for (; p_level > 1; --p_level) {
            sum += GetXPNeeded(p_level);
        }
        return sum;
    }

    /// <summary>
    /// Returns the needed amount of xp to reach the next level.
    /// </summary>
    /// <param name="p_Level">The current level.</param>
    /// <returns>The amount of needed xp.</returns>
    private static int GetXPNeeded(int p_level) {
        // formula: sqrt(5 * level) * 600 - 1000
        return (int)(Mathf.Sqrt(p_level * 5) * 600f - 1000f);
    }
}
