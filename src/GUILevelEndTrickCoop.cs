/*
 * Ends a cooperative trick level where every player must finish. EndLevel stores each player's
 * finish time and raw score, adds up the team score both without and with the time bonus, and
 * stops the timer. It also saves achievements, logs analytics and rewards XP. ShowLevelEndPopup
 * rebuilds each player's bonus score and a summary of rest time, multiplier, bonus and best trick,
 * then submits the team total with time bonus.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GUILevelEndTrickCoop : GUILevelEndBaseCoop
{
    protected GUITrickLevelCoop m_GUILevel;

    /// <summary>
    /// Indexed like m_scores; -1 means that player has not finished.
    /// </summary>
    protected ObscuredFloat[] m_finishTimes = new ObscuredFloat[0];
    protected ObscuredInt[] m_scores = new ObscuredInt[0];
    /// <summary>
    /// Team total of every player's score with time bonus; this is the submitted score.
    /// </summary>
    protected int m_scoresSum = 0;

    protected int[] m_levelXPs;

    public GUILevelEndTrickCoop(GUITrickLevelCoop p_GUILevel) : base(p_GUILevel)
    {
        m_GUILevel = p_GUILevel;
    }

    public void EndLevel(ObscuredFloat[] p_finishTimes, ObscuredInt[] p_scores)
    {
        m_finishTimes = p_finishTimes;
        m_scores = p_scores;

        // check that all players have finished
        m_scoresSum = 0;
        // Raw trick points without the time bonus, summed only for the achievements record.
        int scoreWithoutTimeBonusSum = 0;
        for (int i = 0; i < p_scores.Length; i++)
        {
            scoreWithoutTimeBonusSum += m_scores[i];
            m_scoresSum += GUITrickBase.GetScoreWithTimeBonus(m_finishTimes[i], m_GUILevel.LevelTime, m_scores[i]);

            // Only logged; this player's score has already been added to both sums.
            if (m_finishTimes[i] == -1f)
            {
                Debug.LogError("GUILevelEndTrickCoop: EndLevel: all players must finish in the coop mode! Player at index '" + i + "' has not finished!");
            }
        }

        m_GUILevel.ForcePause = true;
        m_GUILevel.Timer.TimerState = GUIMyTimer.State.FINISHED;
        // The trick timer counts down, so it shows what remains of LevelTime.
        m_GUILevel.Timer.SetTime(m_GUILevel.LevelTime - Time.timeSinceLevelLoad);

        if (GUILevelBase.LevelAchievements != null)
        {
            // check the achievements
            m_achievements = UtilitySplitScreen.GetTrickLevelAchievements(GUILevelBase.LevelAchievements, m_GUILevel.LevelTime, m_finishTimes, m_scores);

            // save the result time
            GUILevelBase.LevelAchievements.Time = Time.timeSinceLevelLoad;
            GUILevelBase.LevelAchievements.ScoreWithoutTimeBonus = scoreWithoutTimeBonusSum;
            GUILevelBase.LevelAchievements.Score = m_scoresSum;

            // report the finish to the analytics
            A_Analytics.Instance.LogEvent("map", "name", GUILevelBase.LevelAchievements.LevelName, "char", DB.GetInt(DBVars.CharacterIDSinglePlayer), "milli", Mathf.RoundToInt(GUILevelBase.LevelAchievements.Time * 1000f), "score", GUILevelBase.LevelAchievements.Score);
        }

        // reward the XPs
        UtilitySplitScreen.RewardTrickLevelXPs(ref m_levelXPs, m_finishTimes, m_scores, m_GUILevel);

        OnLevelEnded();
    }

    public override void ShowLevelEndPopup()
    {
        string[] scoreStrings = new string[m_finishTimes.Length];
        string[] scoreSmallTexts = new string[m_finishTimes.Length];
        string[] levelSummaries = new string[m_finishTimes.Length];
        for (int i = 0; i < m_finishTimes.Length; i++)
        {
            // Player enum values sit one above the array index, so index 0 maps to value 1.
            EPlayers player = (EPlayers)(i + 1);

            int scoreWithTimeBonus = GUITrickBase.GetScoreWithTimeBonus(m_finishTimes[i], m_GUILevel.LevelTime, m_scores[i]);
            // Subtracting the bonus leaves the base score, and dividing the bonus score by it
            // gives the multiplier. For example, 1500 with a 500 bonus gives a base of 1000 and a
            // multiplier of 1.50. A zero base leaves the multiplier at 0, shown as -, and skips
            // the division.
            float timeMultiplier = scoreWithTimeBonus - m_GUILevel.GetTimeBonus(m_finishTimes[i], m_scores[i]);
            if (timeMultiplier != 0)
            {
                timeMultiplier = scoreWithTimeBonus / timeMultiplier;
            }

            levelSummaries[i] = "Rest time: " + UtilityGUI.FormatTimeString(m_GUILevel.LevelTime - m_finishTimes[i]) +
                " -> multiplier: " + (timeMultiplier == 0 ? "-" : timeMultiplier.ToString("n2")) +
                "\n=> bonus: " + m_GUILevel.GetTimeBonus(m_finishTimes[i], m_scores[i]) + " points";

            // check whether the best trick is set
            if (m_GUILevel.GetBestTrick(player) != string.Empty)
            {
                // Best-trick lines are appended only for a player whose best trick is recorded.
                levelSummaries[i] += "\n\n";
                levelSummaries[i] += "Best trick: " + m_GUILevel.GetBestTrick(player);
                levelSummaries[i] += "\n";
                levelSummaries[i] += "By score: " + m_GUILevel.GetBestTrickScore(player);
            }

            scoreStrings[i] = UtilityGUI.FormatBigNumber(scoreWithTimeBonus);
            scoreSmallTexts[i] = "score:";
        }

        // Submits the team sum with time bonus; the formatted total is passed as an extra
        // argument.
        SubmitScoreAndShowLevelEndPopup(m_levelXPs, scoreStrings, scoreSmallTexts, levelSummaries, m_scoresSum, UtilityGUI.FormatBigNumber(m_scoresSum));
    }
}
