/*
 * Modal popup that waits for a single input of the requested kind: a keyboard key, a joystick axis
 * or a joystick button. Each Update polls Rewired, passes the first detected input to the callback
 * and closes. A null result means no assignment. It is sent when the DELETE button is pressed or
 * F12 is hit.
 */
using System;
using Rewired;
using UnityEngine;

public class GUIWindowSettingsInputPollInputPopup : GUIWindowPopupCircleButtons
{
    // PUBLIC TYPES

    public enum EInputType
    {
        KEYBOARD_KEY,
        JOYSTICK_AXIS,
        JOYSTICK_BUTTON,
    }

    // PRIVATE MEMBERS

    private EInputType m_inputType;
    /// <summary>
    /// Receives the polled input, or null to clear the binding.
    /// </summary>
    private Action<ControllerPollingInfo?> m_callback;

    // PUBLIC METHODS

    public GUIWindowSettingsInputPollInputPopup(GUIMyISoundHandler p_sound, EInputType p_inputType, Action<ControllerPollingInfo?> p_callback)
        : base(p_sound, MyConst.Rects.POPUP_POLL_KEY_RECT, "Change Input", null, ButtonType.CLOSE, ButtonType.DELETE)
    {
        // Enter must not close this popup, because it has to be capturable like any other key.
        m_isClosableWithEnterKey = false;

        m_inputType = p_inputType;
        m_callback = p_callback;

        AddElement(new GUIMyText(MyConst.Rects.POPUP_POLL_KEY_RECT, GetMessageText(), "v3_popup_text_big"));
        AddOnButtonFunction(ButtonType.DELETE, () => { if (m_callback != null) m_callback(null); });
    }

    public override void Update()
    {
        PollForAssignment();
    }

    // PRIVATE METHODS

    private void PollForAssignment()
    {
        if (m_inputType == EInputType.KEYBOARD_KEY)
        {
            // Takes the first key reported this frame that is not KeyCode.None.
            foreach (var keyboardInfo in ReInput.controllers.Keyboard.PollForAllKeys())
            {
                KeyCode key = keyboardInfo.keyboardKey;

                if (key != KeyCode.None)
                {
                    if (m_callback != null)
                    {
                        // F12 is reported as null, the same as pressing DELETE.
                        if (key != KeyCode.F12)
                        {
                            m_callback(keyboardInfo);
                        }
                        else
                        {
                            m_callback(null);
                        }
                    }

                    Close();
                    break;
                }
            }
        }
        else
        {
            // Joysticks are checked in order, and the first one that reports a successful poll
            // wins.
            foreach (var joystick in ReInput.controllers.Joysticks)
            {
                ControllerPollingInfo pollInfo;

                if (m_inputType == EInputType.JOYSTICK_AXIS)
                {
                    pollInfo = joystick.PollForFirstAxis();
                }
                else
                {
                    pollInfo = joystick.PollForFirstButton();
                }

                if (pollInfo.success)
                {
                    if (m_callback != null)
                    {
                        m_callback(pollInfo);
                    }

                    Close();
                    break;
                }
            }
        }
    }

    private string GetMessageText()
    {
        switch (m_inputType)
        {
            case EInputType.KEYBOARD_KEY: return "Press any key...";
            case EInputType.JOYSTICK_AXIS: return "Press any stick...";
            case EInputType.JOYSTICK_BUTTON: return "Press any button...";
        }

        // Fallback for any value outside the three cases.
        return "Press any button...";
    }
}
