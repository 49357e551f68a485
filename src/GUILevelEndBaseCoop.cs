/*
 * Adds level-end handling for cooperative play, where results are held per player. It submits the
 * single combined score, and only in the submission callback does it disable the level window and
 * open the cooperative end popup. The popup's close handler depends on whether the level file hash
 * is valid.
 */
using UnityEngine;

public abstract class GUILevelEndBaseCoop : GUILevelEndBaseSubmitScore
{
	/// <summary>
	/// Per-player achievements passed to the cooperative end popup; the array is empty until a
	/// subclass fills it.
	/// </summary>
	protected GUILevelAchievements[] m_achievements = new GUILevelAchievements[0];

	public GUILevelEndBaseCoop(GUILevelBase p_GUILevel) : base(p_GUILevel)
	{
	}

	public override void OnLoggedIn()
	{
		Debug.LogError("GUILevelEndRaceCoop: OnLoggedIn: login in the race versus end screen is not supported!");
	}

	protected virtual void SubmitScoreAndShowLevelEndPopup(int[] p_levelXPs, string[] p_scoreStrings,
		string[] p_scoreSmallTexts, string[] p_levelSummaries,	int p_submitScore, string p_combinedScoreString)
	{
		// The popup opens only once SubmitScore runs the callback, so results appear after the
		// score submission.
		SubmitScore(p_submitScore, delegate() { ShowLevelEndPopup(p_levelXPs, p_scoreStrings, p_scoreSmallTexts, p_levelSummaries, p_combinedScoreString); });
	}

	private void ShowLevelEndPopup(int[] p_levelXPs, string[] p_scoreStrings,
		string[] p_scoreSmallTexts, string[] p_levelSummaries, string p_combinedScoreString)
	{
		m_GUILevelBase.LevelWindow.IsEnabled = false;
		m_GUILevelBase.LevelWindow.SetPopup(new GUIWindowLevelEndPopupCoop(m_GUILevelBase, p_levelXPs, m_achievements,
			p_combinedScoreString, p_scoreStrings, p_scoreSmallTexts, p_levelSummaries));

		// Either way a close handler is subscribed to the level window: the normal one for a valid
		// level file hash, the invalid-hash one otherwise.
		if (m_GUILevelBase.IsLevelFileHashValid)
			m_GUILevelBase.LevelWindow.OnPopupClose += OnLevelEndPopupClose;
		else m_GUILevelBase.LevelWindow.OnPopupClose += OnLevelEndPopupInvalidHashClose;
	}
	
} // End of class GUILevelEndBaseCoop
