/*
 * Runs a cooperative race in which each player's finish time is recorded as they reach the end.
 * Only when every player slot is filled and in the level-end state does it finish the level and
 * pass the times to GUILevelEndRaceCoop. Earlier finishers see a waiting popup on their own part
 * of the screen. Any death pauses the game with a message that all players must finish.
 */
using UnityEngine;

public class GUIRaceLevelCoop : GUIRaceBase
{
    /// <summary>
    /// One entry per player, -1 until that player finishes; sized in Start once Players is known.
    /// </summary>
    private float[] m_finishTimes;

    private GUILevelEndRaceCoop m_levelEndGUI;
    private bool m_isLevelFinished = false;

    public override string GetHighscoresTablePostfix()
    {
        // The player count is part of the table name, so two-player and three-player coop use
        // separate tables.
        return "RaceCoop" + Players.Length;
    }

    public override GUILevelEndBase LevelEndGUI
    {
        get { return m_levelEndGUI; }
    }

    protected override void Awake()
    {
        base.Awake();

        m_levelEndGUI = new GUILevelEndRaceCoop(this);
    }

    protected override void Start()
    {
        base.Start();

        m_finishTimes = new float[Players.Length];
        for (int i = 0; i < m_finishTimes.Length; i++)
        {
            m_finishTimes[i] = -1f;
        }
    }

    public override void OnPlayerDeath(string p_gameOverMessage, EPlayers p_playerIndex)
    {
        m_gameOverMessage = p_gameOverMessage + "\nAll players have to reach the finish!";
        m_forcePause = true;
    }

    public override bool IsLevelFinished
    {
        get { return m_isLevelFinished; }
        protected set { m_isLevelFinished = value; }
    }

    protected override void OnLevelEnd(PlayerController p_playerCtrl)
    {
        int index = GetPlayerIndex(p_playerCtrl);
        // -1 means the controller is not in Players, so no time is stored.
        if (index != -1)
        {
            m_finishTimes[index] = Time.timeSinceLevelLoad;
        }

        // check for the other players
        bool hasEmptyPlayer = false;
        bool hasPlayerInProgress = false;
        for (int i = 0; i < Players.Length; i++)
        {
            if (Players[i] != null)
            {
                if (Players[i].State != PlayerState.LevelEnd)
                {
                    hasPlayerInProgress = true;
                }
            }
            else
            {
                hasEmptyPlayer = true;
            }
        }

        // An empty slot in Players also blocks finishing, so the level ends only with every slot
        // filled and at LevelEnd.
        if (hasPlayerInProgress == false && hasEmptyPlayer == false)
        {
            FinishLevel();
        }
        else
        {
            // show the screen saying waiting for other players
            UtilitySplitScreen.ShowSingleScreenPopup(m_levelWindow, p_playerCtrl.m_playerIndex, Players.Length, "Finished", "Wait for your slow friends.");
        }
    }

    private void FinishLevel()
    {
        // Set first so GUIRaceBase.Update stops overwriting the timer that EndLevel sets.
        m_isLevelFinished = true;

        m_levelEndGUI.EndLevel(m_finishTimes);

        m_levelWindow.ClearChildWindows();
    }
}
