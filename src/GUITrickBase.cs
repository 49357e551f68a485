/*
 * Supplies the shared countdown timer and time-bonus scoring for trick levels, and keeps the
 * newest live instance in a static so other code can reach it. Awake registers the instance, Start
 * sets the timer to LevelTime and adds it to the level window, and each Update recolours the timer
 * and counts down from Time.timeSinceLevelLoad. On time out it sets m_isTimeOut, a game-over
 * message and a forced pause. Subclasses check m_lastScoreReportFramePassed in ReportScore so
 * score reports are still accepted until one frame after the level ends.
 */
using UnityEngine;

/// <summary>
/// This is the base class for all Trick Levels.
/// It supplies the timer, constants an helpfunctions like the score multiplyer.
/// </summary>
public abstract class GUITrickBase : GUILevelBase
{
    // MEMBERS
    protected GUIMyTimer m_timer = new GUIMyTimer(MyConst.Rects.TIMER, 0f);
    private static GUITrickBase s_instance = null;

    // FIELDS
    public static GUITrickBase Instance
    {
        get { return s_instance; }
    }

    // CONSTANTS
    public const float MAX_TIME_MULTIPLYER = 5f;

    protected bool m_isTimeOut;

    // PROTECTED
    protected bool m_lastScoreReportFramePassed;

    // METHODS
    public static int GetScoreWithTimeBonus
        (float p_finishTime, float p_levelTime, float p_scoreWithoutTimeBonus)
    {
        // Finishing at 30 of 60 s with 100 points gives (1 - 0.5) * 5 * 100 + 100 = 350; an
        // instant finish gives six times the score, and a finish at LevelTime gives the plain
        // score.
        return (int)((1f - p_finishTime / p_levelTime) *
                MAX_TIME_MULTIPLYER * p_scoreWithoutTimeBonus + p_scoreWithoutTimeBonus);
    }

    public GUIMyTimer Timer
    {
        get { return m_timer; }
    }

    public override bool IsTrickLevel
    {
        get { return true; }
    }

    public override bool IsLevelFailed
    {
        get { return m_isTimeOut || base.IsLevelFailed; }
    }

    // CALL FROM PLAYER
    public abstract void ReportScore(EPlayers p_player, int pScore, string pLatestTrick);

    public int GetTimeBonus(float p_finishTime, int p_score)
    {
        // Same formula without the added base score, so the example above yields 250 bonus.
        return (int)((1f - p_finishTime / LevelTime) * MAX_TIME_MULTIPLYER * p_score);
    }

    protected override void Awake()
    {
        base.Awake();

        // A second instance only logs; it still replaces the stored one.
        if (s_instance != null)
            Debug.LogError("GUITrickBase: this level has multiple instances of this class!");

        s_instance = this;
    }

    protected override void Start()
    {
        base.Start();

        m_timer.SetTime(LevelTime);

        if (Players.Length > 2)
            m_timer.rect = MyConst.Rects.TIMER_SMALL;

        m_levelWindow.AddElement(m_timer, 0);
    }

    protected override void Update()
    {
        base.Update();

        bool isLevelEnded = IsLevelFinished;
        // Uses this frame's state before the time-out check below, so a time out found in this
        // Update sets the flag only in the next Update.
        if (m_isTimeOut || isLevelEnded)
            m_lastScoreReportFramePassed = true;

        // count down timer:
        if (!isLevelEnded)
        {
            float elapsedTime = Time.timeSinceLevelLoad;

            // fail player
            if (elapsedTime > LevelTime)
            {
                m_timer.TimerState = GUIMyTimer.State.TIME_OUT;
                // Pins the overrun so the negative time shown stays fixed instead of growing each
                // frame.
                elapsedTime = LevelTime + 0.015f;  // one frame

                m_isTimeOut = true;

                m_gameOverMessage = "Time Out!";
                m_forcePause = true;
            }
            else if (elapsedTime > 0.75 * LevelTime)
            {
                // With LevelTime 60 the timer turns yellow after 30 s and red after 45 s.
                m_timer.TimerState = GUIMyTimer.State.RED;
            }
            else if (elapsedTime > 0.5 * LevelTime)
            {
                m_timer.TimerState = GUIMyTimer.State.YELLOW;
            }

            if (LevelTime >= elapsedTime)
                m_timer.SetTime(LevelTime - elapsedTime);
            else
            {
                // Only reached after time out; shows the overrun with a leading minus.
                m_timer.SetTime(elapsedTime - LevelTime);
                m_timer.text = "-" + m_timer.text;
            }
        }
    }
}
