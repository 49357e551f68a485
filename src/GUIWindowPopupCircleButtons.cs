/*
 * Builds a popup from a headed background box, an optional content element and a centered row of
 * 95-pixel round buttons, one for each requested ButtonType. Each button looks up its action in
 * m_btnActions only when it is clicked, so functions added later with AddOnButtonFunction take
 * effect without rebuilding. A button with no registered action starts out closing the popup.
 * GenerateUI runs from the constructor and again on Rebuild, and it reuses the button objects
 * cached in m_btns. Update maps Enter and restart menu input to the configured buttons, and it
 * stamps a shared frame number so a key press consumed by one popup is not read by another in the
 * same frame.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class GUIWindowPopupCircleButtons : GUIMyWindowPopupBase
{
    public enum ButtonType
    {
        ACCEPT,
        CLOSE,
        REPLAY,
        PLAY,
        RESTART,
        PLUS,
        HOME,
        SETTINGS,
        DELETE,
        Cyan,
        White
    }

    /// <summary>
    /// GenerateUI may resize and recenter this rect when the content is a GUIMyText.
    /// </summary>
    protected Rect m_rect;
    protected string m_headLine;
    protected GUIMyElementBase m_content;
    protected ButtonType[] m_buttons;
    protected GUIMyBoxWithHeading.Size m_headLineSize;
    protected GUIMyBoxWithHeading m_bgBox;

    /// <summary>
    /// Optional button types whose actions run on the Enter (continue) or restart menu input; null
    /// turns that shortcut off.
    /// </summary>
    protected ButtonType? m_closeWithContinueButtonFunction = null;
    protected ButtonType? m_closeWithRestartButtonFunction = null;

    /// <summary>
    /// Action chain for each button, seeded with Close in GenerateUI and read at click time.
    /// </summary>
    protected Dictionary<ButtonType, Action> m_btnActions = new Dictionary<ButtonType, Action>();

    protected Dictionary<ButtonType, GUIMyButton> m_btns = new Dictionary<ButtonType, GUIMyButton>();

    /// <summary>
    /// When true and the popup has exactly one action, Enter triggers it even without a continue
    /// function.
    /// </summary>
    protected bool m_isClosableWithEnterKey = true;

    public GUIWindowPopupCircleButtons(GUIMyISoundHandler p_sound, Rect p_rect, string p_headLine, GUIMyElementBase p_content, params ButtonType[] p_buttons)
        : this(p_sound, p_rect, p_headLine, p_content, p_buttons, GUIMyBoxWithHeading.Size.SMALL)
    {
    }

    public GUIWindowPopupCircleButtons(GUIMyISoundHandler p_sound, Rect p_rect, string p_headLine, GUIMyElementBase p_content, ButtonType[] p_buttons, GUIMyBoxWithHeading.Size p_headLineSize)
        : base(p_sound)
    {
        m_rect = p_rect;
        m_headLine = p_headLine;
        m_content = p_content;
        m_buttons = p_buttons;
        m_headLineSize = p_headLineSize;

        // GenerateUI reads every field set above, so it must run last.
        GenerateUI();
    }

    /// <summary>
    /// Values outside the listed cases fall back to the plain "button" style.
    /// </summary>
    public string GetButtonStyle(ButtonType p_btnType)
    {
        switch (p_btnType)
        {
            default:
                return "button";
            case ButtonType.ACCEPT:
                return "v3_btn_accept";
            case ButtonType.CLOSE:
                return "v3_btn_close";
            case ButtonType.REPLAY:
                return "v3_btn_replay";
            case ButtonType.PLAY:
                return "v3_btn_play";
            case ButtonType.RESTART:
                return "v3_btn_restart";
            case ButtonType.PLUS:
                return "v3_btn_plus";
            case ButtonType.HOME:
                return "v3_btn_home";
            case ButtonType.SETTINGS:
                return "v3_btn_settings";
            case ButtonType.DELETE:
                return "v3_btn_delete";
            case ButtonType.Cyan:
                return "v3_btn_cyan";
            case ButtonType.White:
                return "v3_btn_white";
        }
    }

    /// <summary>
    /// Only the elements are cleared; m_btns and m_btnActions persist, so the rebuild reuses the
    /// same buttons and keeps any added functions.
    /// </summary>
    public override void Rebuild()
    {
        ClearElements();
        base.Rebuild();
        GenerateUI();
    }

    public void SetCloseWithContinueButtonFunction(ButtonType p_btnType)
    {
        m_closeWithContinueButtonFunction = p_btnType;
    }

    public void SetCloseWithRestartButtonFunction(ButtonType p_btnType)
    {
        m_closeWithRestartButtonFunction = p_btnType;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a type that is not one of this popup's buttons.
    /// </summary>
    public GUIMyButton GetButton(ButtonType p_btnType)
    {
        return m_btns[p_btnType];
    }

    /// <summary>
    /// Appends to the existing chain, so the default Close still runs first and p_function runs
    /// after it; throws if the type has no entry yet.
    /// </summary>
    public void AddOnButtonFunction(ButtonType p_btnType, GUIMyButton.ButtonFunction p_function)
    {
        Action lCurrActions = m_btnActions[p_btnType];
        lCurrActions += delegate
        {
            p_function();
        };
        m_btnActions[p_btnType] = lCurrActions;

    }

    public override void Update()
    {
        base.Update();

        if (m_isClosableWithEnterKey || m_closeWithContinueButtonFunction != null || m_closeWithRestartButtonFunction != null)
        {
            if (IsEnabled)
            {
                bool lIsEnter = false;
                bool lIsRestart = false;
                // If another popup already consumed a key this frame, no input is read and both
                // flags stay false.
                if (GUIMyWindowPopupBtnActionBase.s_keyPressedFrameNum != Time.frameCount)
                    PlayerInputRewired.GetMenuButtons(out lIsEnter, out lIsRestart);

                // Continue takes priority over restart, and both take priority over the
                // single-button fallback.
                if (lIsEnter && m_closeWithContinueButtonFunction != null)
                {
                    Action lFunc;
                    // lFunc stays null when the configured type has no action; CloseByKeyOrButton
                    // then only plays the click sound.
                    m_btnActions.TryGetValue(m_closeWithContinueButtonFunction.Value, out lFunc);
                    CloseByKeyOrButton(lFunc);
                }
                else if (lIsRestart && m_closeWithRestartButtonFunction != null)
                {
                    Action lFunc;
                    m_btnActions.TryGetValue(m_closeWithRestartButtonFunction.Value, out lFunc);
                    CloseByKeyOrButton(lFunc);
                }
                else if (lIsEnter && m_isClosableWithEnterKey && m_btnActions.Count == 1)
                {
                    // With exactly one entry, the first value of the enumerator is the only
                    // action.
                    Dictionary<ButtonType, Action>.ValueCollection.Enumerator lItr = m_btnActions.Values.GetEnumerator();
                    lItr.MoveNext();
                    CloseByKeyOrButton(lItr.Current);
                }
            }
        }
    }
    private void CloseByKeyOrButton(Action p_btnFunction)
    {
        // Stamping the frame makes popups updated later this frame skip reading input.
        GUIMyWindowPopupBtnActionBase.s_keyPressedFrameNum = Time.frameCount;
        if (p_btnFunction != null)
        {
            p_btnFunction();
        }

        if (m_sound != null)
        {
            m_sound.PlayButtonClickSound();
        }
    }

    private void GenerateUI()
    {
        #region adjust rect size
        // Fits the rect to the text. For example, a text needing 600 px in a 400 px rect gets
        // width 400, while one needing 180 px is widened to the 250 px minimum.
        if (m_content != null && m_content is GUIMyText)
        {
            GUIMyText lTextElement = (GUIMyText)m_content;
            GUIStyle lStyle = MyConst.FBGUISkin.GetStyle(lTextElement.m_style);
            GUIContent lGUIContent = new GUIContent(lTextElement.text);

            float lMinWidth, lMaxWidth;
            lStyle.CalcMinMaxWidth(lGUIContent, out lMinWidth, out lMaxWidth);
            float lWidth = Mathf.Max(250, Mathf.Min(lMaxWidth, m_rect.width));

            float lHight = lStyle.CalcHeight(lGUIContent, lWidth);

            // center is read before xMin changes, and width is set afterwards, so the new rect
            // stays centered on the old center.
            m_rect.xMin = m_rect.center.x - lWidth * 0.5f;
            m_rect.yMin = m_rect.center.y - lHight * 0.5f;
            m_rect.width = lWidth;
            m_rect.height = lHight;

            lTextElement.rect = m_rect;
        }
        #endregion

        m_bgBox = new GUIMyBoxWithHeading(m_rect, m_headLine, m_headLineSize);
        AddElement(m_bgBox);

        // The buttons' top edge sits 47.5 px above the bottom, so the row is centered on the box's
        // bottom edge.
        float lButtonsY = m_rect.yMax - 47.5f; // 95f / 2

        //correct for even number of buttons
        float lButtonsX;
        // Centers the row with 10 px gaps. With 2 buttons the first starts at center-100 and the
        // second at center+5; with 3 (the odd case) the middle one starts at center-47.5.
        if (m_buttons.Length % 2 == 0)
            lButtonsX = 0.5f * (m_rect.xMin + m_rect.xMax - 10f) - 95f - (0.5f * m_buttons.Length - 1) * 105f; // 105 = 95 + 10 ; 10 is pading
        else
            lButtonsX = 0.5f * (m_rect.xMin + m_rect.xMax - 95) - 0.5f * (m_buttons.Length - 1) * 105f; // 105 = 95 + 10 ; 10 is pading

        for (int i = 0; i < m_buttons.Length; ++i)
        {
            // Cached buttons are reused as they are, so their rect is not recomputed on rebuild.
            if (!m_btns.TryGetValue(m_buttons[i], out GUIMyButton lBtn))
            {
                Rect lBtnRect = new Rect(lButtonsX + i * 105, lButtonsY, 95f, 95f);
                if (!m_btnActions.ContainsKey(m_buttons[i]))
                {
                    Action lFunction = null;
                    lFunction += Close;
                    m_btnActions.Add(m_buttons[i], lFunction);
                }
                // The closure captures this per-iteration copy rather than the loop variable i.
                ButtonType btnTypeCopy = m_buttons[i];
                lBtn = new GUIMyButton(lBtnRect, string.Empty, () =>
                {
                    // The lookup happens at click time, so the button picks up actions added after
                    // it was built.
                    var lFunction = m_btnActions[btnTypeCopy];
                    lFunction?.Invoke();
                }, true, GetButtonStyle(btnTypeCopy));
                m_btns.Add(m_buttons[i], lBtn);
            }

            AddElement(lBtn);
        }

        if (m_content != null)
        {
            AddElement(m_content);
        }
    }
}
