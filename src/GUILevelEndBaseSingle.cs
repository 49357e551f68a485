/*
 * Adds level-end handling for one player, who has a timer. EndLevel stores the finish time, forces
 * the level to pause and stops the timer. Score submission then opens either the normal end popup
 * or the invalid-hash popup, and a later login shows the highscore table.
 */
using UnityEngine;

public abstract class GUILevelEndBaseSingle : GUILevelEndBaseSubmitScore
{
	protected GUIMyTimer m_timer;
	
	/// <summary>
	/// Both fields hold -1 until set; m_finishTime is set by EndLevel from Time.timeSinceLevelLoad.
	/// </summary>
	protected float m_finishTime = -1;
	protected int m_levelXP = -1;

	public GUILevelEndBaseSingle(GUILevelBase p_GUILevel, GUIMyTimer p_timer)
		: base(p_GUILevel)
	{
		m_timer = p_timer;
	}

	public virtual void EndLevel()
	{
		m_finishTime = Time.timeSinceLevelLoad;
		m_GUILevelBase.ForcePause = true;
		m_timer.TimerState = GUIMyTimer.State.FINISHED;
	}

	public override void OnLoggedIn()
	{
		ShowHighscoreTable();
	}

	protected virtual void SubmitScoreAndShowLevelEndPopup(int p_levelXP, string p_scoreString, string p_scoreSmallText, string p_levelSummary, int p_submitScore)
	{
		// The end popup is built inside the SubmitScore callback, so it opens only after
		// submission completes.
		SubmitScore(p_submitScore, delegate() { ShowLevelEndPopup(p_levelXP, p_scoreString, p_scoreSmallText, p_levelSummary); });
	}

	private void ShowLevelEndPopup(int p_levelXP, string p_score, string p_scoreSmallText, string p_levelSummary)
	{
		// A valid hash disables the level window and subscribes the close handler. The
		// invalid-hash popup leaves the window enabled and has no close handler.
		if (m_GUILevelBase.IsLevelFileHashValid)
		{
			m_GUILevelBase.LevelWindow.IsEnabled = false;
			m_GUILevelBase.LevelWindow.SetPopup(new GUIWindowLevelEndPopupSingle(m_GUILevelBase, p_levelXP,
				GUILevelBase.LevelAchievements, p_score, p_scoreSmallText, p_levelSummary, m_isNewRecord, m_GUILevelBase.IsReplayable));
			
			m_GUILevelBase.LevelWindow.OnPopupClose += OnLevelEndPopupClose;
		}
		else
		{
			m_GUILevelBase.LevelWindow.SetPopup(new GUIWindowLevelEndPopupInvalidHash(m_GUILevelBase, p_levelXP,
				GUILevelBase.LevelAchievements, p_score, p_scoreSmallText, p_levelSummary, m_isNewRecord, m_GUILevelBase.IsReplayable));
		}
	}

} // End of class GUILevelEndBaseSingle
