/*
 * Static helpers for a rect that pulses by growing and shrinking equally on all sides over real
 * time, and for a label drawn with a dark outline.
 */
using System;
using Rewired;
using UnityEngine;

public static class HelperGUIMyElements
{
    public static Rect AnimateRect(Rect pRect, float pAnimIntensity)
    {
        // The phase is the fractional part of 1.5 times the elapsed seconds, folded into a
        // triangle wave from 0 up to 0.5 and back. Example: phase 0.7 becomes 0.3, and with
        // intensity 10 the rect grows by 3 on each side.
        float tempSin = (long) (Time.realtimeSinceStartup * 1500000f) % 1000000 * 0.000001f;
        if (tempSin > 0.5f)
        {
            tempSin = 1 - tempSin;
        }
        tempSin = tempSin * pAnimIntensity;
        var tempRect = new Rect(pRect);
        tempRect.xMin -= tempSin;
        tempRect.yMin -= tempSin;
        tempRect.xMax += tempSin;
        tempRect.yMax += tempSin;
        return tempRect;
    }

    public static void DrawOutlinedLabel(Rect pRect, String pText, String pStyle)
    {
        Color tempGUIColor = GUI.color;

        // Multiplying black by the GUI colour keeps its alpha. Two black copies offset by +1 and
        // -1 on both axes are drawn before the text in the original colour.
        GUI.color = Color.black * tempGUIColor;
        Rect tempRect = new Rect(pRect);
        tempRect.x++;
        tempRect.y++;
        GUI.Label(tempRect, pText, pStyle);
        tempRect.x -= 2;
        tempRect.y -= 2;
        GUI.Label(tempRect, pText, pStyle);
        
        GUI.color = tempGUIColor;
        GUI.Label(pRect, pText, pStyle);
    }
}
