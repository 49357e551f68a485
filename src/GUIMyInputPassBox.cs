/*
 * Shows a label on the left half of the given rect and a masked text field on the right half. The
 * typed text is kept in mInputText, and asterisks are drawn in its place.
 */
using System;
using UnityEngine;


public class GUIMyInputPassBox : GUIMyText
{
    private Rect mInputRect;
    public string mInputText = string.Empty;

    public GUIMyInputPassBox(Rect pRect, string pText, string pStyle)
        : base(pRect, pText, pStyle)
    {
        mInputRect = new Rect(pRect);
        // The input field keeps the right half; the next line shrinks the label rect to the left
        // half so the two meet at the midpoint.
        mInputRect.xMin += mInputRect.width * 0.5f;
        rect.xMax = mInputRect.xMin;
    }

    public override void DrawActive(GUIMyISoundHandler pSound)
    {
        base.DrawActive(pSound);
        String tempString;
        // On Repaint and MouseDown the field gets one asterisk per character, so the real text is
        // never painted. On other events, such as key presses, it gets the real text so edits
        // apply to the actual string.
        if (Event.current.type == EventType.Repaint || Event.current.type == EventType.MouseDown)
        {
            tempString = String.Empty;
            for (int i = 0; i < mInputText.Length; i++)
            {
                tempString += "*";
            }
        }
        else
        {
            tempString = mInputText;
        }
        // GUI.changed is reset so that only an edit made by this field writes back to mInputText.
        // Without the reset, the asterisk string returned on repaint could replace the stored
        // text.
        GUI.changed = false;
        tempString = GUIMyUtility.CleanUpString(GUI.TextField(mInputRect, tempString));
        if (GUI.changed)
        {
            mInputText = tempString;
        }
    }
}
