/*
 * Runs the cooperative split-screen trick level GUI: any player's death pauses the level with a
 * message, and finishing passes per-player finish times and scores to the coop end screen.
 * Highscores use a table per player count.
 */
using UnityEngine;

/// <summary>
/// Class to control te Coop-Trick-Level ingame GUI.
/// </summary>
public class GUITrickLevelCoop : GUITrickLevelBaseSplitscreen
{
    private GUILevelEndTrickCoop m_levelEndGUI;

    public override string GetHighscoresTablePostfix()
    {
        // Two players give "TrickCoop2".
        return "TrickCoop" + Players.Length;
    }

    public override GUILevelEndBase LevelEndGUI
    {
        get { return m_levelEndGUI; }
    }

    public override void OnPlayerDeath(string p_gameOverMessage, EPlayers p_playerIndex)
    {
        m_gameOverMessage = p_gameOverMessage
            + "\nAll players have to reach the finish!";

        // One death fails the whole team.
        m_forcePause = true;
    }

    protected override void Awake()
    {
        base.Awake();

        m_levelEndGUI = new GUILevelEndTrickCoop(this);
    }

    protected override void FinishLevel()
    {
        m_isLevelFinished = true;
        m_levelEndGUI.EndLevel(m_finishTimes, m_scores);
        m_levelWindow.ClearChildWindows();
    }
}
