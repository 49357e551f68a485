using UnityEngine;

/// <summary>
/// Touch buttons: the steering buttons take the bottom corner on the side that
/// IsButtonControlOnRight names, the jump and grab buttons the other one; all follow "button size".
/// The simple layout has only "left" and "right", big, and the speed comes from the slope (or
/// "always accelerate"); the other layout adds "speed up" and "slow down", small and set like the
/// arrow keys, with "speed up" above "slow down" between "left" and "right".
/// </summary>
public class PlayerInputButtons : PlayerInputSimpleDrawWithStdBtns
{
    private bool m_isSimple;
    private Rect m_leftBtnRect;
    private Rect m_rightBtnRect;
    private Rect m_upBtnRect;
    private Rect m_downBtnRect;

    public PlayerInputButtons() : base(GUIMySettings.IsButtonControlOnRight)
    {
        m_isSimple = GUIMySettings.IsButtonControlSimple;
        float size = m_isSimple ? BIG_CTRL_BTN_SIZE : SMALL_CTRL_BTN_SIZE;
        float width = m_isSimple ? 2 * size + CTRL_BTN_OFFSET : 3 * size + 2 * CTRL_BTN_OFFSET;
        float x = GUIMySettings.IsButtonControlOnRight ? Screen.width - width : 0;
        m_leftBtnRect = new Rect(x, Screen.height - size, size, size);
        m_rightBtnRect = new Rect(x + width - size, Screen.height - size, size, size);
        if(!m_isSimple)
        {
            m_downBtnRect = new Rect(x + size + CTRL_BTN_OFFSET, Screen.height - size, size, size);
            m_upBtnRect = new Rect(m_downBtnRect.x, m_downBtnRect.y - size - CTRL_BTN_OFFSET, size, size);
        }
    }

    public override float AxisX { get { return (IsTouched(m_rightBtnRect) ? 1 : 0) - (IsTouched(m_leftBtnRect) ? 1 : 0); } }
    public override float AxisY { get { return (IsTouched(m_upBtnRect) ? 1 : 0) - (IsTouched(m_downBtnRect) ? 1 : 0); } }

    public override void Draw()
    {
        base.Draw();
        GUI.Box(m_leftBtnRect, "left");
        GUI.Box(m_rightBtnRect, "right");
        if(!m_isSimple)
        {
            GUI.Box(m_upBtnRect, "speed up");
            GUI.Box(m_downBtnRect, "slow down");
        }
    }
}
