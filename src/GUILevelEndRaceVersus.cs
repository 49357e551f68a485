/*
 * Ends a split-screen race where players compete. EndLevel receives the winning time and every
 * player's time. It pauses the level, stops the timer, records the best time for achievements and
 * analytics, and rewards XP per player. ShowLevelEndPopup builds one time string per player,
 * marking non-finishers, and submits only the best time in milliseconds to the highscores.
 */
using UnityEngine;

public class GUILevelEndRaceVersus : GUILevelEndBaseVersus
{
    protected GUIRaceLevelVersus m_GUILevel;

    protected float[] m_finishTimes = new float[0];
    /// <summary>
    /// -1 until EndLevel; this is the value saved to achievements and submitted as the score.
    /// </summary>
    protected float m_bestFinishTime = -1f;

    protected int[] m_levelXPs;

    public GUILevelEndRaceVersus(GUIRaceLevelVersus p_GUILevel) : base(p_GUILevel)
    {
        m_GUILevel = p_GUILevel;
    }

    public void EndLevel(float p_bestFinishTime, float[] p_finishTimes)
    {
        m_bestFinishTime = p_bestFinishTime;
        m_finishTimes = p_finishTimes;

        m_GUILevel.ForcePause = true;
        m_GUILevel.Timer.TimerState = GUIMyTimer.State.FINISHED;
        m_GUILevel.Timer.SetTime(Time.timeSinceLevelLoad);

        if (GUILevelBase.LevelAchievements != null)
        {
            // check the achievements
            m_achievements = UtilitySplitScreen.GetRaceLevelAchievements(GUILevelBase.LevelAchievements, m_finishTimes);

            // save the result time
            GUILevelBase.LevelAchievements.Time = m_bestFinishTime;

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
            // -1 marks a player who did not finish, so the slot shows -DNF- instead of a time.
            if (m_finishTimes[i] != -1f)
            {
                scoreStrings[i] = UtilityGUI.FormatTimeString(m_finishTimes[i], true);
            }
            else
            {
                scoreStrings[i] = "-DNF-";
            }

            scoreSmallTexts[i] = "time:";
            levelSummaries[i] = string.Empty;
        }

        // get the best finish time and submit it
        int submitScore = (int)(m_bestFinishTime * 1000f);

        // The best time is truncated to whole milliseconds, e.g. 42.3456 s becomes 42345.
        SubmitScoreAndShowLevelEndPopup(m_levelXPs, scoreStrings, scoreSmallTexts, levelSummaries, submitScore);
    }
}
