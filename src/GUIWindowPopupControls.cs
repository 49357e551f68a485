/*
 * Popup that wraps an optional content element and closes on the Rewired continue button while it
 * is enabled. On close it plays the click sound if a sound handler exists. The restart button is
 * read but ignored, and the shared frame number keeps one press from being handled twice in the
 * same frame.
 */
using UnityEngine;
using Rewired;

public class GUIWindowPopupControls : GUIMyWindowPopupBase
{
    public GUIWindowPopupControls(GUIMyISoundHandler p_sound, GUIMyElementBase p_content)
        : base(p_sound)
    {
        if (p_content != null)
        {
            AddElement(p_content);
        }
    }

    public override void Update()
    {
        base.Update();
        if (IsEnabled)
        {
            bool continueBtnPressed = false;
            bool restartBtnPressed = false;
            if (GUIMyWindowPopupBtnActionBase.s_keyPressedFrameNum != Time.frameCount)
            {
                PlayerInputRewired.GetMenuButtons(out continueBtnPressed, out restartBtnPressed);
            }

            if (continueBtnPressed)
            {
                GUIMyWindowPopupBtnActionBase.s_keyPressedFrameNum = Time.frameCount;
                Close();

                if (m_sound != null)
                {
                    m_sound.PlayButtonClickSound();
                }
            }
        }
    }
}
