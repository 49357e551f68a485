using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// This class handles the ingame GUI for splitscreen-trick-levels.
/// It is base for Versus and Coop Trick Levels.
/// </summary>
public abstract class GUITrickLevelBaseSplitscreen : GUITrickBase
{
    // MEMBERS
    protected int[] m_bestTrickScores;
    protected string[] m_bestTricks;

    protected GUIMyTrickScore[] m_scoreGUIs;
    protected ObscuredInt[] m_scores;
    protected ObscuredFloat[] m_finishTimes;

    protected bool m_isLevelFinished = false;

    // METHODS
    public int GetBestTrickScore(EPlayers p_player)
    {
        return m_bestTrickScores[GetPlayerIndex(p_player)];
    }

    public string GetBestTrick(EPlayers p_player)
    {
        return m_bestTricks[GetPlayerIndex(p_player)];
    }

    public override void ReportScore(EPlayers p_player, int pScore, string pLatestTrick)
    {
        // only report first last pending score
        if ((!m_isTimeOut && !m_isLevelFinished) || !m_lastScoreReportFramePassed)
        {
            int playerIndex = GetPlayerIndex(p_player);

            // check if this is the new best trick
            int lastScore = pScore - m_scores[playerIndex];
            if (lastScore > m_bestTrickScores[playerIndex])
            {
                m_bestTrickScores[playerIndex] = lastScore;
                m_bestTricks[playerIndex] = pLatestTrick;
            }

            // update score
            m_scores[playerIndex] = pScore;

            // update GUI
            if (m_scoreGUIs != null && m_scoreGUIs[playerIndex] != null)
            {
                m_scoreGUIs[playerIndex].m_lastScoreReportTime = Time.realtimeSinceStartup;
                m_scoreGUIs[playerIndex].m_latestTrick = pLatestTrick;
                m_scoreGUIs[playerIndex].Score = pScore;
            }
        }
    }

    public override bool IsLevelFinished
    {
        get { return m_isLevelFinished; }
        protected set
        {
            m_isLevelFinished = value;

            if (!m_isLevelFinished)
                m_levelWindow.ClearChildWindows();
        }
    }

    protected override void OnLevelEnd(PlayerController p_playerCtrl)
    {
        // store local time at which player finished the level
        int playerIndex = GetPlayerIndex(p_playerCtrl);
        if (playerIndex != -1)
            m_finishTimes[playerIndex] = Time.timeSinceLevelLoad;

        // get all players that did not finish in this script scene:
        bool finish = false;
        for (int i = 0; i < Players.Length; i++)
        {
            if (Players[i] != null
                && Players[i].State != PlayerState.Dead
                && Players[i].State != PlayerState.LevelEnd)
                finish = true;
        }

        // all players finished => end level
        if (!finish)
        {
            FinishLevel();
            return;
        }

        // show waiting for others popup in GUI
        UtilitySplitScreen.ShowSingleScreenPopup(
            m_levelWindow, p_playerCtrl.m_playerIndex, Players.Length,
            "Finished", "Wait for your slow friends.");
    }

    protected override void Start()
    {
        base.Start();

        ResetScoreArrays();
    }

    protected abstract void FinishLevel();

    protected override void Update()
    {
        base.Update();

        // destroy score GUIs when time is out or finished
        if (m_scoreGUIs != null
                 && (m_isTimeOut || IsLevelFinished))
        {
            for (int i = 0; i < m_scoreGUIs.Length; i++)
            {
                if (m_scoreGUIs[i] != null)
                    m_levelWindow.RemoveElement(m_scoreGUIs[i]);
            }

            m_scoreGUIs = null;
        }
    }

    /// <summary>
    /// Hack to fix GUI initialization problem when having multiple
    /// playable character boards.
    /// The boards send their level change message AFTER the GUI has initialized so the
    /// CharacterGUIs have the wrong level => re-init the gui!
    /// </summary>
    public override void OnLevelWasLoaded(int level)
    {
        base.OnLevelWasLoaded(level);

        ResetScoreArrays();
    }

    protected void ResetScoreArrays()
    {
        m_bestTrickScores = new int[Players.Length];
        for (int i = 0; i < m_bestTrickScores.Length; i++)
            m_bestTrickScores[i] = 0;

        m_bestTricks = new string[Players.Length];
        for (int i = 0; i < m_bestTricks.Length; i++)
            m_bestTricks[i] = string.Empty;

        m_scores = new ObscuredInt[Players.Length];
        for (int i = 0; i < m_scores.Length; i++)
            m_scores[i] = 0;

        m_finishTimes = new ObscuredFloat[Players.Length];
        for (int i = 0; i < m_finishTimes.Length; i++)
            m_finishTimes[i] = -1;

        // add score GUI elements
        m_scoreGUIs = new GUIMyTrickScore[Players.Length];
        AudioSource comboSound = gameObject.GetComponentInChildren<Light>().audio;
        for (int i = 0; i < m_scoreGUIs.Length; i++)
        {
            m_scoreGUIs[i] = new GUIMyTrickScore(comboSound, audio);

            // move up top screens to right position
            if (i == 0 || i == 2)
            {
                m_scoreGUIs[i].rect.y -= MyConst.SCREEN_HEIGHT * 0.5f;
                m_scoreGUIs[i].m_trickNameRect.y -= MyConst.SCREEN_HEIGHT * 0.5f;
            }

            // resize and reposition for 4 player scenes
            if (Players.Length > 2)
            {
                // dont change p2 when there are only 3 players
                if (i != 1 || Players.Length > 3)
                {
                    m_scoreGUIs[i].rect.width *= 0.5f;
                    m_scoreGUIs[i].m_trickNameRect.width *= 0.5f;
                }

                // p2 & p3 move to right screens
                if (i == 2 || i == 3)
                {
                    m_scoreGUIs[i].rect.x = MyConst.SCREEN_WIDTH * 0.5f;
                    m_scoreGUIs[i].m_trickNameRect.x = MyConst.SCREEN_WIDTH * 0.5f;
                }
            }

            // move down bottom screens to right position
            if (i == 0 || i == 2)
                m_scoreGUIs[i].m_commentRect.center = new Vector2(
                    m_scoreGUIs[i].m_commentRect.center.x, MyConst.SCREEN_HEIGHT * 0.25f);
            else
                m_scoreGUIs[i].m_commentRect.center = new Vector2(
                    m_scoreGUIs[i].m_commentRect.center.x, MyConst.SCREEN_HEIGHT * 0.75f);

            // move also resize the commentRect for 4 player scores
            if (Players.Length > 2)
            {
                // dont change p2 in 3 player level
                if (i == 0 || i == 1)
                {
                    // left side
                    if (i != 1 || Players.Length > 3)
                        m_scoreGUIs[i].m_commentRect.center = new Vector2(
                            MyConst.SCREEN_WIDTH * 0.25f,
                            m_scoreGUIs[i].m_commentRect.center.y);
                }
                else
                {
                    // right side
                    m_scoreGUIs[i].m_commentRect.center = new Vector2(
                        MyConst.SCREEN_WIDTH * 0.75f,
                        m_scoreGUIs[i].m_commentRect.center.y);
                }
            }

            m_levelWindow.AddElement(m_scoreGUIs[i]);
        }
    }

    protected int GetPlayerIndex(EPlayers p_player)
    {
        return (int)p_player - 1;
    }
}
