/*
 * Shared end-of-level flow for versus modes. A subclass calls SubmitScoreAndShowLevelEndPopup,
 * which submits the score through the inherited SubmitScore. The versus popup with per-player
 * arrays appears only once that call completes: after the server answer when online, or right away
 * otherwise. Closing the popup then leads either to the highscore table or to the modified-level
 * notice, depending on the level file hash check.
 */
using UnityEngine;

public abstract class GUILevelEndBaseVersus : GUILevelEndBaseSubmitScore
{
    protected GUILevelAchievements[] m_achievements = new GUILevelAchievements[0];

    public GUILevelEndBaseVersus(GUILevelBase p_GUILevel)
        : base(p_GUILevel)
    {
    }

    public override void OnLoggedIn()
    {
        Debug.LogError("GUILevelEndVersusRace: OnLoggedIn: login in the race versus end screen is not supported!");
    }

    protected virtual void SubmitScoreAndShowLevelEndPopup(int[] p_levelXPs, string[] p_scoreStrings, string[] p_scoreSmallTexts, string[] p_levelSummaries, int p_submitScore)
    {
        SubmitScore(p_submitScore, delegate()
        {
            ShowLevelEndPopup(p_levelXPs, p_scoreStrings, p_scoreSmallTexts, p_levelSummaries);
        });
    }

    private void ShowLevelEndPopup(int[] p_levelXPs, string[] p_scoreStrings, string[] p_scoreSmallTexts, string[] p_levelSummaries)
    {
        // Only the invalid-hash close handler turns the window back on.
        m_GUILevelBase.LevelWindow.IsEnabled = false;
        m_GUILevelBase.LevelWindow.SetPopup(new GUIWindowLevelEndPopupVersus(m_GUILevelBase, p_levelXPs, m_achievements, p_scoreStrings, p_scoreSmallTexts, p_levelSummaries));

        // wait for the character unlock popup to be closed (if any)
        if (m_GUILevelBase.IsLevelFileHashValid)
        {
            m_GUILevelBase.LevelWindow.OnPopupClose += this.OnLevelEndPopupClose;
        }
        else
        {
            m_GUILevelBase.LevelWindow.OnPopupClose += this.OnLevelEndPopupInvalidHashClose;
        }
    }
}
