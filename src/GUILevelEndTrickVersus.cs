/*
 * Ends a competitive split-screen trick level. EndLevel gets the winning player's index and score
 * with time bonus, plus every player's finish time and raw score. It stops the countdown timer,
 * saves the winner's figures to the achievements, logs analytics and rewards XP per player.
 * ShowLevelEndPopup builds per-player score strings and summaries, marking players who did not
 * finish, and submits only the winner's score with time bonus.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GUILevelEndTrickVersus : GUILevelEndBaseVersus
{
    protected GUITrickLevelVersus m_GUILevel;

    protected ObscuredFloat[] m_finishTimes = new ObscuredFloat[0];
    protected ObscuredInt[] m_scores = new ObscuredInt[0];
    /// <summary>
    /// The winner's score including the time bonus; it is both the achievements score and the
    /// submitted highscore.
    /// </summary>
    protected int m_bestScoreWithTimeBonus;

    protected int[] m_levelXPs;

    public GUILevelEndTrickVersus(GUITrickLevelVersus p_GUILevel) : base (p_GUILevel)
    {
        m_GUILevel = p_GUILevel;
    }

    public void EndLevel(int p_bestPlayerIndex, int p_bestScoreWithTimeBonus, ObscuredFloat[] p_finishTimes, ObscuredInt[] p_scores)
    {
        m_finishTimes = p_finishTimes;
        m_scores = p_scores;
        m_bestScoreWithTimeBonus = p_bestScoreWithTimeBonus;

        m_GUILevel.ForcePause = true;
        m_GUILevel.Timer.TimerState = GUIMyTimer.State.FINISHED;
        // The timer counts down, so it shows the time left of LevelTime.
        m_GUILevel.Timer.SetTime(m_GUILevel.LevelTime - Time.timeSinceLevelLoad);

        if (GUILevelBase.LevelAchievements != null)
        {
            // check the achievements
            m_achievements = UtilitySplitScreen.GetTrickLevelAchievements(GUILevelBase.LevelAchievements, m_GUILevel.LevelTime, m_finishTimes, m_scores);

            // save the result time
            GUILevelBase.LevelAchievements.Time = m_finishTimes[p_bestPlayerIndex];
            // Time and raw score come from the winner's slot, so p_bestPlayerIndex must be a valid
            // index into both arrays.
            GUILevelBase.LevelAchievements.ScoreWithoutTimeBonus = m_scores[p_bestPlayerIndex];
            GUILevelBase.LevelAchievements.Score = m_bestScoreWithTimeBonus;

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
            // -1 marks a player who did not finish, so that slot gets -DNF- and an empty summary.
            if (m_finishTimes[i] != -1f)
            {
                // Enum values sit one above the array index.
                EPlayers player = (EPlayers)(i + 1);

                int scoreWithTimeBonus = GUITrickBase.GetScoreWithTimeBonus(m_finishTimes[i], m_GUILevel.LevelTime, m_scores[i]);
                // The base score is what remains after removing the bonus. For example, 1500 with
                // a 500 bonus gives 1000 and a 1.50 multiplier. A zero base stays 0 and shows as
                // -.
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
                    levelSummaries[i] += "\n\n";
                    levelSummaries[i] += "Best trick: " + m_GUILevel.GetBestTrick(player);
                    levelSummaries[i] += "\n";
                    levelSummaries[i] += "By score: " + m_GUILevel.GetBestTrickScore(player);
                }

                scoreStrings[i] = UtilityGUI.FormatBigNumber(scoreWithTimeBonus);
            }
            else
            {
                levelSummaries[i] = string.Empty;
                scoreStrings[i] = "-DNF-";
            }

            scoreSmallTexts[i] = "score:";
        }

        // Only the winner's score goes to the highscore table.
        SubmitScoreAndShowLevelEndPopup(m_levelXPs, scoreStrings, scoreSmallTexts, levelSummaries, m_bestScoreWithTimeBonus);
    }
}
