/*
 * Base for race levels: it adds a count-up timer to the level window, smaller with more than two
 * players, and sets it each frame to the time since level load until the level is finished.
 */
using UnityEngine;

public abstract class GUIRaceBase : GUILevelBase
{
    protected GUIMyTimer m_timer = new GUIMyTimer(MyConst.Rects.TIMER, 0f);

    public GUIMyTimer Timer
    {
        get { return m_timer; }
    }

    public override bool IsTrickLevel
    {
        get { return false; }
    }

    protected override void Start()
    {
        base.Start();

        if (Players.Length > 2)
        {
            m_timer.rect = MyConst.Rects.TIMER_SMALL;
        }

        m_levelWindow.AddElement(m_timer, 0);
    }

    protected override void Update()
    {
        base.Update();

        if (!IsLevelFinished)
        {
            m_timer.SetTime(Time.timeSinceLevelLoad);
        }
    }
}
