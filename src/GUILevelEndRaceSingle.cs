using UnityEngine;

public class GUILevelEndRaceSingle : GUILevelEndBaseSingle
{
    protected GUIRaceLevelSingle m_GUILevel;

    public GUILevelEndRaceSingle(GUIRaceLevelSingle p_GUILevel)
        : base(p_GUILevel, p_GUILevel.Timer)
    {
        m_GUILevel = p_GUILevel;
    }

    public override void EndLevel()
    {
        base.EndLevel();

        m_timer.SetTime(m_finishTime);

        if (GUILevelBase.LevelAchievements != null)
        {
            // save the result time
            GUILevelBase.LevelAchievements.Time = m_finishTime;

            // report the finish to the analytics
            A_Analytics.Instance.LogEvent("map", "name", GUILevelBase.LevelAchievements.LevelName, "char", DB.GetInt(DBVars.CharacterIDSinglePlayer), "milli", Mathf.RoundToInt(GUILevelBase.LevelAchievements.Time * 1000f));
        }

        // reward the XP for offline play
        if (m_levelXP == -1)
        {
            if (m_GUILevel.IsLevelFileHashValid)
            {
                // get how much time is left and reward 5 XP for every second left plus 100 initial XPs
                float restTime = Mathf.Max(0f, m_GUILevel.LevelTime - m_finishTime);
                m_levelXP = 100 + (int)(restTime * 5f);

                // add the XP
                PlayerLevel.RewardXP(m_levelXP);
            }
            else
            {
                m_levelXP = 0;
            }
        }

        OnLevelEnded();
    }

    public override void ShowLevelEndPopup()
    {
        // get the score and submit it
        int submitScore = (int)(m_finishTime * 1000f);

        SubmitScoreAndShowLevelEndPopup(m_levelXP, UtilityGUI.FormatTimeString(m_finishTime), "time:", string.Empty, submitScore);
    }
}
