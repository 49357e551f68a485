/*
 * Base for list popups that wait for their entries. The constructor registers the popup with its
 * parent window, draws the empty list background and opens a loading popup. A subclass then calls
 * either OnLoaded with entry texts and handlers, which fills a scroll view, or OnFailedToLoad with
 * an error; both close the loading popup. The entry buttons and text lines are kept in lists for
 * subclasses, and ButtonStyle sets the style of each entry button.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public abstract class GUIWindowNameListPopupBase : GUIWindowPopupCircleButtons
{
    protected GUIMyWindowBase m_parentWindow;
    protected GUIMyWindowPopupBase m_firstLoadingPopup;
    protected List<GUIMyButton> m_listButtons = new List<GUIMyButton>();
    protected List<GUIMyBox> m_listTextLines = new List<GUIMyBox>();

    protected Rect m_listBoxRect;
    protected Rect m_listBoxBGRect;
    protected abstract string ButtonStyle { get; }

    public GUIWindowNameListPopupBase(GUIMyISoundHandler p_sound, GUIMyWindowBase p_parentWindow, string p_headLine, params GUIWindowPopupCircleButtons.ButtonType[] p_btns)
        : base(p_sound, MyConst.Rects.LIST_POPUP_RECT, p_headLine, null, p_btns, GUIMyBoxWithHeading.Size.BIG)
    {
        m_parentWindow = p_parentWindow;
        m_parentWindow.SetPopup(this);

        // The Enter key does not close this popup.
        m_isClosableWithEnterKey = false;

        m_listBoxRect = new Rect(MyConst.Rects.LIST_POPUP_RECT);
        m_listBoxRect.yMin += 49f;
        m_listBoxRect.yMax -= 57.5f;
        m_listBoxRect.xMin += 20f;

        m_listBoxBGRect = new Rect(m_listBoxRect);
        GUIStyle scrollBarStyle = MyConst.FBGUISkin.verticalScrollbarThumb;
        // The background is narrowed by the scrollbar thumb's width, its left overflow and a
        // further 10, which leaves room for the scrollbar on its right.
        m_listBoxBGRect.xMax -= scrollBarStyle.fixedWidth + scrollBarStyle.overflow.left + 10f;
        AddElement(new GUIMyBox(m_listBoxBGRect, string.Empty, "v3_box_inner"));

        m_firstLoadingPopup = UtilityGUI.ShowLoadingPopup(p_sound, this);
    }

    protected void OnLoaded(string[] p_btnTexts, GUIMyButton.ButtonFunction[] p_btnFunctions)
    {
        // The loading popup must still be set when this runs; it is closed and cleared here.
        m_firstLoadingPopup.Close();
        m_firstLoadingPopup = null;

        // Scroll view stuff - START

        Rect containerViewRect = new Rect(m_listBoxRect);
        containerViewRect.xMin += 10f;
        containerViewRect.xMax -= 10f;
        containerViewRect.yMin += 3f;
        containerViewRect.yMax -= 3f;
        Rect containerRect = new Rect(containerViewRect);
        containerRect.xMax = m_listBoxBGRect.xMax;
        GUIMyContainer listEntryContainer = new GUIMyContainer();

        Rect btnRect = new Rect(containerRect);
        btnRect.height = 95f;
        Rect textRect = new Rect(btnRect);
        btnRect.width = btnRect.height;
        textRect.xMin = btnRect.xMax + 5f;
        const float entryDistance = 100f;
        float contentYMax = containerRect.yMin;
        // p_btnFunctions needs at least as many entries as p_btnTexts, and a null function turns
        // that entry into a heading.
        for (int i = 0; i < p_btnTexts.Length; ++i)
        {
            if (p_btnFunctions[i] == null)//heading without button
            {
                // A heading is 60 tall and pushes later rows down by 60. A button row is a 95
                // square with its text to the right, and rows are 100 apart. For example, a
                // heading then two entries starting at y0 end at y0+60+100+95 = y0+255.
                Rect headingRect = new Rect(btnRect);
                headingRect.height = 60f;
                listEntryContainer.Add(new GUIMyBox(headingRect, "<size=35>" + p_btnTexts[i] + "</size>", "v3_label_middle_left"));
                contentYMax = headingRect.yMax;
                textRect.y += headingRect.height;
                btnRect.y += headingRect.height;
            }
            else
            {
                GUIMyBox textBox = new GUIMyBox(textRect, "<size=21>" + p_btnTexts[i] + "</size>", "v3_label_middle_left");
                listEntryContainer.Add(textBox);
                m_listTextLines.Add(textBox);

                GUIMyButton button = new GUIMyButton(btnRect, string.Empty, p_btnFunctions[i], true, ButtonStyle);
                listEntryContainer.Add(button);
                m_listButtons.Add(button);

                contentYMax = textRect.yMax;
                textRect.y += entryDistance;
                btnRect.y += entryDistance;
            }
        }
        // The content ends at the last entry's bottom, so the scroll view scrolls only as far as
        // the entries reach.
        containerRect.yMax = contentYMax;

        GUIMyScrollView scrollView = new GUIMyScrollView(containerViewRect, containerRect);
        scrollView.Add(listEntryContainer);
        AddElement(scrollView);

        // Scroll view stuff - END
    }

    protected void OnFailedToLoad(string p_error)
    {
        m_firstLoadingPopup.Close();
        m_firstLoadingPopup = null;
        // The error text is shown inside the background box in place of the list, and no scroll
        // view is built.
        AddElement(new GUIMyBox(m_listBoxBGRect, p_error, "v3_popup_text_big_fail"));
    }
}
