/*
 * Ends a cooperative race in which every player must reach the finish. EndLevel stores each
 * player's finish time and sums them as the team result. It then freezes the timer, records
 * achievements and analytics, rewards XP and hands off to OnLevelEnded. ShowLevelEndPopup later
 * turns the stored times into per-player display strings and submits the summed time in
 * milliseconds as the team score.
 */
using UnityEngine;

public class GUILevelEndRaceCoop : GUILevelEndBaseCoop
{
    protected GUIRaceLevelCoop m_GUILevel;

    /// <summary>
    /// Indexed like the players; -1 marks a player who has not finished, matching how
    /// GUIRaceLevelCoop fills it.
    /// </summary>
    protected float[] m_finishTimes = new float[0];
    /// <summary>
    /// Team result, e.g. times 31.2 and 28.8 give 60.0.
    /// </summary>
    protected float m_finishTimesSum = 0f;

    protected int[] m_levelXPs;

    public GUILevelEndRaceCoop(GUIRaceLevelCoop p_GUILevel) : base(p_GUILevel)
    {
        m_GUILevel = p_GUILevel;
    }

    public void EndLevel(float[] p_finishTimes)
    {
        m_finishTimes = p_finishTimes;

        // check that all players have finished
        m_finishTimesSum = 0f;
        for (int i = 0; i < m_finishTimes.Length; i++)
        {
            m_finishTimesSum += m_finishTimes[i];

            // Only logged; the loop goes on and this value is already in m_finishTimesSum.
            if (m_finishTimes[i] == -1f)
            {
                Debug.LogError("GUILevelEndRaceCoop: EndLevel: all players must finish in the coop mode! Player at index '" + i + "' has not finished!");
            }
        }

        m_GUILevel.ForcePause = true;
        m_GUILevel.Timer.TimerState = GUIMyTimer.State.FINISHED;
        // Shows the time since level load, which is when the last player finished.
        m_GUILevel.Timer.SetTime(Time.timeSinceLevelLoad);

        if (GUILevelBase.LevelAchievements != null)
        {
            // check the achievements
            m_achievements = UtilitySplitScreen.GetRaceLevelAchievements(GUILevelBase.LevelAchievements, m_finishTimes);

            // save the result time
            GUILevelBase.LevelAchievements.Time = m_finishTimesSum;

            // report the finish to the analytics
            A_Analytics.Instance.LogEvent("map", "name", GUILevelBase.LevelAchievements.LevelName, "char", DB.GetInt(DBVars.CharacterIDSinglePlayer), "milli", Mathf.RoundToInt(GUILevelBase.LevelAchievements.Time * 1000f));
        }

        // reward the XPs
        UtilitySplitScreen.RewardRaceLevelXPs(ref m_levelXPs, m_finishTimes, m_GUILevel);

        OnLevelEnded();
    }

    public override void ShowLevelEndPopup()
    {
        string[] scoreStrings = new string[m_finishTimes.Length];
        string[] scoreSmallTexts = new string[m_finishTimes.Length];
        string[] levelSummaries = new string[m_finishTimes.Length];
        for (int i = 0; i < m_finishTimes.Length; i++)
        {
            scoreStrings[i] = UtilityGUI.FormatTimeString(m_finishTimes[i]);
            scoreSmallTexts[i] = "time:";
            levelSummaries[i] = string.Empty;
        }

        // The score is the team sum as whole milliseconds, truncated, e.g. 60.0 s gives 60000.
        SubmitScoreAndShowLevelEndPopup(m_levelXPs, scoreStrings, scoreSmallTexts, levelSummaries, (int)(m_finishTimesSum * 1000f), UtilityGUI.FormatTimeString(m_finishTimesSum));
    }
}
