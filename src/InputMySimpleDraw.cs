/*
 * Declares a per-player input contract with axes, jump/slide/grab buttons, drawing and
 * calibration. It also holds a base that places on-screen jump and grab button rectangles in a
 * bottom corner, and a Rewired version that reads named actions for one player. The static
 * GetMenuButtons polls continue and restart from the keyboard and from every controller.
 */
using UnityEngine;
using Rewired;

public abstract class PlayerInputDevice
{
    public abstract float AxisX { get; }
    public abstract float AxisY { get; }
    public abstract bool IsJump { get; }
    public abstract bool IsSlide { get; }
    public abstract bool IsGrab { get; }

    public abstract void Draw();
    public abstract void SaveCurrentAsCalibration();
}

public abstract class PlayerInputSimpleDrawWithStdBtns : PlayerInputSimpleDraw
{
    /// <summary>
    /// The big jump button takes the bottom-left corner when the other control is on the right, and
    /// otherwise the bottom-right. The small grab button sits beside it, separated by
    /// CTRL_BTN_OFFSET, with its bottom edge lined up with the jump button's bottom edge.
    /// </summary>
    public PlayerInputSimpleDrawWithStdBtns(bool p_isOtherCtrlOnRight)
    {
        if(p_isOtherCtrlOnRight)
        {
            m_jumpBtnRect = new Rect(0, Screen.height - BIG_CTRL_BTN_SIZE, BIG_CTRL_BTN_SIZE, BIG_CTRL_BTN_SIZE);
            m_grabBtnRect = new Rect(m_jumpBtnRect);
            m_grabBtnRect.x = m_grabBtnRect.xMax + CTRL_BTN_OFFSET;
            m_grabBtnRect.width = SMALL_CTRL_BTN_SIZE;
            m_grabBtnRect.height = SMALL_CTRL_BTN_SIZE;
            m_grabBtnRect.y += BIG_CTRL_BTN_SIZE - SMALL_CTRL_BTN_SIZE;
        }
        else
        {            
            m_jumpBtnRect = new Rect(Screen.width - BIG_CTRL_BTN_SIZE, Screen.height - BIG_CTRL_BTN_SIZE, BIG_CTRL_BTN_SIZE, BIG_CTRL_BTN_SIZE);
            m_grabBtnRect = new Rect(m_jumpBtnRect);
            // Moves the grab button left by its own width plus the offset, so its right edge sits
            // one offset from the jump button.
            m_grabBtnRect.x -= SMALL_CTRL_BTN_SIZE + CTRL_BTN_OFFSET;
            m_grabBtnRect.width = SMALL_CTRL_BTN_SIZE;
            m_grabBtnRect.height = SMALL_CTRL_BTN_SIZE;
            m_grabBtnRect.y += BIG_CTRL_BTN_SIZE - SMALL_CTRL_BTN_SIZE;
        }
    }
}

public class PlayerInputRewired : PlayerInputDevice
{
    /// <summary>
    /// These strings must match the action names in the Rewired setup.
    /// </summary>
    public const string AxisXName = "axisX";
    public const string AxisXPosName = "axisX+";
    public const string AxisXNegName = "axisX-";
    public const string AxisYName = "axisY";
    public const string AxisYPosName = "axisY+";
    public const string AxisYNegName = "axisY-";
    public const string JumpName = "jump";
    public const string GrabName = "grab";
    
    public const string RestartName = "restart";
    public const string ContinueName = "continue";

    EPlayers m_playerIndex;
    Rewired.Player m_input;

    /// <summary>
    /// The Rewired player is found by the enum member's name. If there is no match, the error is
    /// logged and every property returns zero or false.
    /// </summary>
    public PlayerInputRewired(EPlayers p_playerIndex) { m_playerIndex = p_playerIndex; m_input = ReInput.players.GetPlayer(m_playerIndex.ToString());
        if (m_input == null)
        {
            Debug.LogError("PlayerInputRewired: could not find Rewired player with for '" + m_playerIndex + "'!");
        }
    }

    public override float AxisX { get { return m_input != null ? m_input.GetAxis(AxisXName) : 0; } }
    public override float AxisY { get { return m_input != null ? m_input.GetAxis(AxisYName) : 0; } }
    public override bool IsJump { get { return m_input != null ? m_input.GetButton(JumpName) : false; } }
    /// <summary>
    /// Slide is never reported by this device.
    /// </summary>
    public override bool IsSlide { get { return false; } }
    public override bool IsGrab { get { return m_input != null ? m_input.GetButton(GrabName) : false; } }

    public override void Draw() { }
    public override void SaveCurrentAsCalibration() { }

    public static void GetMenuButtons(out bool o_isContinueBtn, out bool o_isRestartBtn)
    {
        o_isContinueBtn = false;
        o_isRestartBtn = false;
        // Does nothing on a frame where a popup window has already recorded a key press, so one
        // press does not act twice.
        if(GUIMyWindowPopupBtnActionBase.s_keyPressedFrameNum != Time.frameCount)
        {
            // Key release is used, so a held key fires only once.
            o_isContinueBtn = Input.GetKeyUp(KeyCode.Return);
            o_isRestartBtn = Input.GetKeyUp(KeyCode.R);

            // When a joystick is present, a release on any player's action sets the flag, added to
            // the keyboard result.
            if(ReInput.controllers.joystickCount>0)
            {
                foreach(Rewired.Player player in ReInput.players.AllPlayers)
                {
                    if(player.GetButtonUp(ContinueName)) o_isContinueBtn = true;
                    if(player.GetButtonUp(RestartName)) o_isRestartBtn = true;
                }
            }
        }
    }
}
