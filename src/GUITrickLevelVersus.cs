using UnityEngine;

/// <summary>
/// Class to control te Versus-Trick-Level ingame GUI.
/// </summary>
public class GUITrickLevelVersus : GUITrickLevelBaseSplitscreen
{
    private GUILevelEndTrickVersus m_levelEndGUI;
    private bool m_isLevelFailedByTimeOut = false;
    private bool m_isFirstPlayerFinished = false;

    protected override void OnLevelEnd(PlayerController p_playerCtrl)
    {
        base.OnLevelEnd(p_playerCtrl);
        m_isFirstPlayerFinished = true;
    }

    public override string GetHighscoresTablePostfix()
    {
        return "Trick";
    }

    public override GUILevelEndBase LevelEndGUI
    {
        get { return m_levelEndGUI; }
    }

    public override bool IsLevelFailed
    {
        get { return m_isLevelFailedByTimeOut || (!m_isTimeOut && m_gameOverMessage != null); }
    }

    public override void OnPlayerDeath(string p_gameOverMessage, EPlayers p_playerIndex)
    {
        bool isAnyPlayerAlive = false;
        bool areAllPlayersFinished = m_isFirstPlayerFinished;

        UtilitySplitScreen.IsAnyPlayerAliveAndAllPlayersFinished(
            Players, ref isAnyPlayerAlive, ref areAllPlayersFinished);

        // if ALL players died:
        if (!isAnyPlayerAlive)
        {
            // display Game over message on all screens
            m_gameOverMessage = "All players have failed!";
            m_levelWindow.ClearChildWindows();
        }
        // if one player died but others are still alive
        else if (areAllPlayersFinished)
        {
            // end level
            FinishLevel();
        }
        else
        {
            UtilitySplitScreen.ShowSingleScreenPopup(
                m_levelWindow, p_playerIndex, Players.Length,
                "Game Over", p_gameOverMessage);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        m_levelEndGUI = new GUILevelEndTrickVersus(this);
    }

    protected override void Update()
    {
        base.Update();

        // end level if time is over:
        // all players still in game fail
        // UNLESS 1st player finished already!
        if (!IsLevelFinished && m_isTimeOut)
        {
            // end level only if at least one player has finished
            if (m_isFirstPlayerFinished)
                FinishLevel();
            // else level is over for all players (time out)
            else
                m_isLevelFailedByTimeOut = true;
        }
    }

    protected override void FinishLevel()
    {
        m_isLevelFinished = true;

        // determine winner and best score stats per level
        int bestScore = -1;
        int winner = 0;
        for (int i = 0; i < m_finishTimes.Length; i++)
        {
            // play not failed:
            if (m_finishTimes[i] != -1)
            {
                // get score with time bonus
                int scoreWithTimeBonus =
                    GetScoreWithTimeBonus(m_finishTimes[i], LevelTime, m_scores[i]);

                // check for winner
                if (scoreWithTimeBonus > bestScore)
                {
                    bestScore = scoreWithTimeBonus;
                    winner = i;
                }
            }
        }

        m_levelEndGUI.EndLevel(winner, bestScore, m_finishTimes, m_scores);
        m_levelWindow.ClearChildWindows();
    }
}
