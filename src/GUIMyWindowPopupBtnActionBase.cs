/*
 * Popup with a background box and a centred row of named buttons along its bottom edge. Each
 * button runs the action chain stored under its name, which starts with Close, so every button
 * closes the popup before running functions added with AddOnButtonFunction. With exactly one
 * button and enter-closing on, the continue menu input triggers that button. A static frame number
 * stops a second popup from handling the same press in the same frame.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public abstract class GUIMyWindowPopupBtnActionBase : GUIMyWindowPopupBase
{
    public static int s_keyPressedFrameNum = -1;

    protected GUIMyButton m_closeButton;
    protected Rect m_rect;
    protected GUIMyBox m_bgBox;
    protected Dictionary<String, Action> m_btnActions = new Dictionary<String, Action>();
    protected Dictionary<String, GUIMyButton> m_btns = new Dictionary<String, GUIMyButton>();
    protected bool m_isClosableWithEnterKey = true;

    public GUIMyWindowPopupBtnActionBase(GUIMyISoundHandler p_sound, Rect p_rect, String[] p_buttonNames, float p_padding, float p_btnHeight, float p_btnWidth)
        : base(p_sound)
    {
        m_rect = p_rect;
        m_bgBox = new GUIMyBox(p_rect, string.Empty);
        AddElement(m_bgBox);

        float tempBtnY = p_rect.yMax - p_padding - p_btnHeight;

        // Calculate the offset.
        float tempBtnXStartOffset;

        if (p_buttonNames.Length % 2 == 0)
        {
            // For an even count, the middle gap sits on the centre line. Example: rect 0..400,
            // padding 10, width 100, 2 buttons gives 0.5*390 - 100 - 0 = 95, so buttons span
            // 95..195 and 205..305 around 200.
            tempBtnXStartOffset = 0.5f * (p_rect.xMin + p_rect.xMax - p_padding) - p_btnWidth - (0.5f * p_buttonNames.Length - 1) * (p_btnWidth + p_padding);
        }
        else
        {
            // For an odd count, the middle button is centred. Example: same rect with 3 buttons
            // gives 150 - 110 = 40, so buttons start at 40, 150 and 260, ending at 360.
            tempBtnXStartOffset = 0.5f * (p_rect.xMin + p_rect.xMax - p_btnWidth) - 0.5f * (p_buttonNames.Length - 1) * (p_btnWidth + p_padding);
        }

        for (int i = 0; i < p_buttonNames.Length; i++)
        {
            string tempButtonName = p_buttonNames[i];
            Rect tempBtnRect = new Rect(tempBtnXStartOffset + i * (p_padding + p_btnWidth), tempBtnY, p_btnWidth, p_btnHeight);
            Action tempButtonFunction = null;
            tempButtonFunction += Close;
            // Button names must be unique, since Dictionary.Add throws on a duplicate key.
            m_btnActions.Add(p_buttonNames[i], tempButtonFunction);
            GUIMyButton tempBtn = new GUIMyButton(tempBtnRect, tempButtonName, () =>
            {
                // The chain is looked up at click time, so functions added later through
                // AddOnButtonFunction are included.
                Action tempButtonAction = m_btnActions[tempButtonName];
                if (tempButtonAction != null)
                {
                    tempButtonAction();
                }
            });
            m_btns.Add(p_buttonNames[i], tempBtn);
            AddElement(tempBtn);
        }
    }

    public GUIMyButton GetButton(String buttonName)
    {
        return m_btns[buttonName];
    }

    public void AddOnButtonFunction(String buttonName, GUIMyButton.ButtonFunction function)
    {
        Action tempButtonAction = m_btnActions[buttonName];
        // Added functions run after Close and any earlier additions, in the order they were added.
        // An unknown name throws on the lookup above.
        tempButtonAction += () =>
        {
            function();
        };
        m_btnActions[buttonName] = tempButtonAction;
    }

    public void AddCloseButton(float p_size, float p_offset, String p_style)
    {
        // Only the first call creates a close button; later calls do nothing.
        if (m_closeButton == null)
        {
            Rect tempRect = new Rect(m_rect);
            tempRect.xMin = tempRect.xMax - p_size;
            // This makes a p_size square in the top-right corner of the popup, moved inward by
            // p_offset on both axes.
            tempRect.x -= p_offset;

            tempRect.yMax = tempRect.yMin + p_size;
            tempRect.y += p_offset;

            m_closeButton = new GUIMyButton(tempRect, String.Empty, Close, true, p_style);
            AddElement(m_closeButton);
        }
    }

    public override void Update()
    {
        base.Update();
        if (m_isClosableWithEnterKey && m_btnActions.Count == 1 && IsEnabled)
        {
            bool tempIsContinue = false;
            bool tempIsRestart = false;
            // If another popup already handled the key this frame, the input is not read, so both
            // flags stay false.
            if (s_keyPressedFrameNum != Time.frameCount)
            {
                PlayerInputRewired.GetMenuButtons(out tempIsContinue, out tempIsRestart);
            }

            if (tempIsContinue)
            {
                s_keyPressedFrameNum = Time.frameCount;
                var tempEnumerator = m_btnActions.Values.GetEnumerator();
                // With a single entry, the enumerator's first value is that one button's chain, so
                // this acts like clicking it.
                tempEnumerator.MoveNext();
                tempEnumerator.Current.Invoke();
                if (m_sound != null)
                {
                    m_sound.PlayButtonClickSound();
                }
            }
        }
    }
}
