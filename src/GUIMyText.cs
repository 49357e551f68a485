/*
 * Element that draws its text as a label in its rect with a named GUI style. The four-argument
 * constructor can create it inactive; the three-argument one always creates it active.
 */
using System;
using Rewired;
using UnityEngine;


public class GUIMyText : GUIMyElement
{
    public String m_style;

    public GUIMyText(Rect pRect, String pText, String style)
        : base(pRect, pText, true)
    {
        m_style = style;
    }

    public GUIMyText(Rect pRect, String pText, String style, bool pIsActive)
        : base(pRect, pText, pIsActive)
    {
        m_style = style;
    }

    public override void DrawActive(GUIMyISoundHandler pSound)
    {
        GUI.Label(rect, text, m_style);
    }
}
