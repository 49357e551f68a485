using UnityEngine;

/// <summary>
/// A touch stick in the bottom corner on the side that IsJoystickControlOnRight names, sized by
/// "joystick size", with the jump and grab buttons in the other corner. A finger on the stick
/// gives AxisX and AxisY from its offset from the stick's centre (up is forward).
/// </summary>
public class PlayerInputJoystick : PlayerInputSimpleDrawWithStdBtns
{
    private Rect m_stickRect;

    public PlayerInputJoystick() : base(GUIMySettings.IsJoystickControlOnRight)
    {
        float size = Screen.height * Mathf.Lerp(0.3f, 0.6f, GUIMySettings.JoystickControlSize);
        m_stickRect = new Rect(GUIMySettings.IsJoystickControlOnRight ? Screen.width - size : 0, Screen.height - size, size, size);
    }

    public override float AxisX { get { return Offset.x; } }
    public override float AxisY { get { return -Offset.y; } }

    /// <summary>
    /// The finger's offset from the stick's centre in stick radii (at most one), y downwards; zero
    /// without a finger on the stick.
    /// </summary>
    private Vector2 Offset
    {
        get
        {
            Vector2 position;
            if(!GetTouch(m_stickRect, out position))
                return Vector2.zero;
            Vector2 offset = (position - m_stickRect.center) / (m_stickRect.width * 0.5f);
            return offset.magnitude > 1 ? offset.normalized : offset;
        }
    }

    public override void Draw()
    {
        base.Draw();
        GUI.Box(m_stickRect, "joystick");
        Rect knobRect = new Rect(0, 0, m_stickRect.width * 0.4f, m_stickRect.height * 0.4f);
        knobRect.center = m_stickRect.center + Offset * (m_stickRect.width * 0.5f);
        GUI.Box(knobRect, string.Empty);
    }
}
