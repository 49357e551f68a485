/*
 * Tracks one player's total score and best single trick in a single-screen trick level, shows them
 * in a score element, and opens the end screen as soon as the player finishes. ReportScore
 * receives running totals, so each trick's value is the difference to the previous total. Start
 * adds the score element, Update removes it on time out or finish, and loading a level resets the
 * totals.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// This class handles the ingame GUI for singlescreen-trick-levels.
/// </summary>
public class GUITrickLevelSingle : GUITrickBase
{
    // MEMBERS
    //
    // PRIVATE
    private int m_bestTrickScore = 0;
    private string m_bestTrick = string.Empty;

    private GUIMyTrickScore m_scoreGUI;
    private ObscuredInt m_score = 0;

    private GUILevelEndTrickSingle m_levelEndGUI;

    private bool m_isLevelFinished = false;

    // METHODS
    public override string GetHighscoresTablePostfix()
    {
        return "Trick";
    }

    public int BestTrickScore
    {
        get { return m_bestTrickScore; }
    }

    public string BestTrick
    {
        get { return m_bestTrick; }
    }

    public int Score
    {
        get { return m_score; }
    }

    public override GUILevelEndBase LevelEndGUI
    {
        get { return m_levelEndGUI; }
    }

    /// <summary>
    /// Reports are taken while the level runs and also during the one frame after time out or
    /// finish, until the base Update sets m_lastScoreReportFramePassed.
    /// </summary>
    public override void ReportScore(EPlayers p_player, int pScore, string pLatestTrick)
    {
        // only report first last pending score
        if ((!m_isTimeOut && !m_isLevelFinished) || !m_lastScoreReportFramePassed)
        {
            // check if this is the new best trick
            int lastScore = pScore - m_score;
            // Totals of 100 then 350 make the latest trick worth 250; a tie keeps the earlier
            // trick.
            if (lastScore > m_bestTrickScore)
            {
                m_bestTrickScore = lastScore;
                m_bestTrick = pLatestTrick;
            }

            // update score
            m_score = pScore;

            // update GUI
            if (m_scoreGUI != null)
            {
                m_scoreGUI.m_lastScoreReportTime = Time.realtimeSinceStartup;
                m_scoreGUI.m_latestTrick = pLatestTrick;
                m_scoreGUI.Score = m_score;
            }
        }
    }

    public override bool IsLevelFinished
    {
        get { return m_isLevelFinished; }
        protected set
        {
            m_isLevelFinished = value;

        }
    }

    protected override void OnLevelEnd(PlayerController p_playerCtrl)
    {
        // Sets the field directly; the next Update then removes the score element.
        m_isLevelFinished = true;

        m_levelEndGUI.EndLevel();
    }

    protected override void Awake()
    {
        base.Awake();

        m_levelEndGUI = new GUILevelEndTrickSingle(this);
    }

    protected override void Start()
    {
        base.Start();

        // add score GUI element
        m_scoreGUI = new GUIMyTrickScore(
            gameObject.GetComponentInChildren<Light>().audio, audio);
        // The score element gets the AudioSource of the first child Light and this object's own
        // AudioSource, so a child Light is required.
        m_levelWindow.AddElement(m_scoreGUI);
    }

    protected override void Update()
    {
        base.Update();

        // destroy score GUIs when time is out or finished
        if (m_scoreGUI != null
            && (m_isTimeOut || IsLevelFinished))
        {
            // Nulled so removal happens once and later reports skip the GUI update.
            m_levelWindow.RemoveElement(m_scoreGUI);
            m_scoreGUI = null;
        }
    }

    public override void OnLevelWasLoaded(int level)
    {
        base.OnLevelWasLoaded(level);

        // Clears the totals so a new level does not count the previous trick totals.
        m_score = 0;
        m_bestTrickScore = 0;
        m_bestTrick = string.Empty;
    }
}
