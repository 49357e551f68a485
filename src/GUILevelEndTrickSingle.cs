/*
 * Ends a single-player trick level. EndLevel relies on the base class to set the finish time and
 * XP state, then puts the countdown timer at the remaining time. It also records achievements and
 * analytics and rewards XP when none is set yet. ShowLevelEndPopup submits the score with time
 * bonus and shows a summary of rest time, multiplier, bonus and best trick.
 */
using UnityEngine;

public class GUILevelEndTrickSingle : GUILevelEndBaseSingle
{
    protected GUITrickLevelSingle m_GUILevel;

    public GUILevelEndTrickSingle(GUITrickLevelSingle p_GUILevel)
        : base(p_GUILevel, p_GUILevel.Timer)
    {
        m_GUILevel = p_GUILevel;
    }

    public override void EndLevel()
    {
        base.EndLevel();

        // The timer counts down, so it shows LevelTime minus the finish time, e.g. 120 - 95 = 25
        // seconds.
        m_timer.SetTime(m_GUILevel.LevelTime - m_finishTime);

        if (GUILevelBase.LevelAchievements != null)
        {
            // save the result time
            GUILevelBase.LevelAchievements.Time = m_finishTime;
            GUILevelBase.LevelAchievements.ScoreWithoutTimeBonus = m_GUILevel.Score;
            GUILevelBase.LevelAchievements.Score = GUITrickBase.GetScoreWithTimeBonus(m_finishTime, m_GUILevel.LevelTime, m_GUILevel.Score);

            // report the finish to the analytics
            A_Analytics.Instance.LogEvent("map", "name", GUILevelBase.LevelAchievements.LevelName, "char", DB.GetInt(DBVars.CharacterIDSinglePlayer), "milli", Mathf.RoundToInt(GUILevelBase.LevelAchievements.Time * 1000f), "score", GUILevelBase.LevelAchievements.Score);
        }

        // reward the XP for offline play
        if (m_levelXP == -1)
        {
            // A level whose file hash check fails gets 0 XP, and nothing is rewarded.
            if (m_GUILevel.IsLevelFileHashValid)
            {
                // start at 50 XP and add the XP for the score
                int score = GUITrickBase.GetScoreWithTimeBonus(m_finishTime, m_GUILevel.LevelTime, m_GUILevel.Score);
                // The reward is a base of 50 plus the XP that UtilityRPG derives from the score
                // including the time bonus.
                m_levelXP = 50 + UtilityRPG.ScoreToXP(score);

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
        int submitScore = GUITrickBase.GetScoreWithTimeBonus(m_finishTime, m_GUILevel.LevelTime, m_GUILevel.Score);

        // add the time multiplier at the end
        float timeMultiplier = submitScore - m_GUILevel.GetTimeBonus(m_finishTime, m_GUILevel.Score);
        // With submitScore 1500 and a 500 bonus, the base is 1000 and the multiplier 1.50. A zero
        // base leaves 0, shown as -, without dividing.
        if (timeMultiplier != 0)
        {
            timeMultiplier = submitScore / timeMultiplier;
        }

        string messageText = "Rest time: " + UtilityGUI.FormatTimeString(m_GUILevel.LevelTime - m_finishTime) +
            " -> multiplier: " + (timeMultiplier == 0 ? "-" : timeMultiplier.ToString("n2")) +
            "\n=> bonus: " + m_GUILevel.GetTimeBonus(m_finishTime, m_GUILevel.Score) + " points";

        // check whether the best trick is set
        if (m_GUILevel.BestTrick != string.Empty)
        {
            // Best-trick lines are added only when the level has recorded a best trick.
            messageText += "\n\n";
            messageText += "Best trick: " + m_GUILevel.BestTrick;
            messageText += "\n";
            messageText += "By score: " + m_GUILevel.BestTrickScore;
        }

        // Single mode passes one value per field instead of per-player arrays.
        SubmitScoreAndShowLevelEndPopup(m_levelXP, UtilityGUI.FormatBigNumber(submitScore), "score:", messageText, submitScore);
    }
}
