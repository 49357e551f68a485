using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Class to control te VersusLevel ingame GUI.
/// VersusRace-Level has its own class because of its unique end screen.
/// </summary>
public class GUIRaceLevelVersus : GUIRaceBase
{
    private float[] m_finishTimes;
    private GUILevelEndRaceVersus m_levelEndGUI;
    private bool m_isLevelFinished = false;

    /// <summary>
    /// The time AFTER the first finisher's finish time, for the other players
    /// to finish the level. If time is over the level ends for all players.
    /// </summary>
    private const float WAIT_FOR_OTHERS_TO_FINISH_TIME = 20;
    private float m_firstFinishTime = -1;
    private List<GUIMyText> m_waitForOtherTexts = new List<GUIMyText>();

    public override string GetHighscoresTablePostfix()
    {
        return "Race";
    }

    public override GUILevelEndBase LevelEndGUI
    {
        get { return m_levelEndGUI; }
    }

    protected override void Awake()
    {
        base.Awake();

        m_levelEndGUI = new GUILevelEndRaceVersus(this);
    }

    protected override void Start()
    {
        base.Start();

        // init finish times array with default value
        m_finishTimes = new float[Players.Length];
        for (int i = 0; i < m_finishTimes.Length; i++)
            m_finishTimes[i] = -1;
    }

    public override void OnPlayerDeath(string p_gameOverMessage, EPlayers p_playerIndex)
    {
        bool isAnyPlayerAlive = false;
        bool areAllPlayersFinished = m_firstFinishTime != -1;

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

    public override bool IsLevelFinished
    {
        get { return m_isLevelFinished; }
        protected set
        {
            m_isLevelFinished = value;

            if (!m_isLevelFinished)
            {
                m_levelWindow.ClearChildWindows();
                m_waitForOtherTexts.Clear();
            }
        }
    }

    protected override void OnLevelEnd(PlayerController p_playerCtrl)
    {
        // store local time at which first player finished the level
        if (m_firstFinishTime == -1)
            m_firstFinishTime = Time.timeSinceLevelLoad;

        // get finishing player index and store his finish time
        int finishingPlayerIndex = GetPlayerIndex(p_playerCtrl);
        if (finishingPlayerIndex != -1)
            m_finishTimes[finishingPlayerIndex] = Time.timeSinceLevelLoad;

        // get all players that did not finish in this script scene:
        bool finish = false;
        for (int i = 0; i < Players.Length; i++)
        {
            if (Players[i] != null
                 && Players[i].State != PlayerState.Dead
                 && Players[i].State != PlayerState.LevelEnd)
                finish = true;
        }

        // all player finished => end level
        if (!finish)
        {
            FinishLevel();
            return;
        }

        // show popup message for player we just finished
        GUIMyText waitForOthersText
            = UtilitySplitScreen.ShowSingleScreenPopup(
                m_levelWindow, p_playerCtrl.m_playerIndex, Players.Length,
                "Countdown", "Wait for your slow friends.");
        m_waitForOtherTexts.Add(waitForOthersText);
    }

    protected override void Update()
    {
        base.Update();

        if (m_firstFinishTime != -1 && !IsLevelFinished)
        {
            float endTime
                = m_firstFinishTime + WAIT_FOR_OTHERS_TO_FINISH_TIME
                    - Time.timeSinceLevelLoad;

            // wait for others time is over:
            // end the level and process the scenes/players that did not finish
            if (endTime <= 0)
            {
                FinishLevel();
            }
            // update wait for others time counters:
            else
            {
                for (int i = 0; i < m_waitForOtherTexts.Count; i++)
                    m_waitForOtherTexts[i].text
                        = "Wait for your slow friends.\n" + (int)endTime;
            }
        }
    }

    /// <summary>
    /// Fianlize the level, open end screen and clear messages popups.
    /// </summary>
    private void FinishLevel()
    {
        m_isLevelFinished = true;
        m_levelEndGUI.EndLevel(m_firstFinishTime, m_finishTimes);
        m_levelWindow.ClearChildWindows();
        m_waitForOtherTexts.Clear();
    }
}
