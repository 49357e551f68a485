/*
 * Wraps IMGUI buttons so they play a hover sound once each time the mouse enters a button and a
 * click sound when pressed. It also maps screen positions into GUI space for hit tests. Hover
 * state is kept per Rect in a static dictionary shared by every caller, so buttons with identical
 * rects share one state; GUISoundButtonOnLevelWasLoaded empties it. GUIMatrixInv defaults to
 * identity and is only changed through its setter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GUIMySound
{
    private static Dictionary<Rect, bool> s_overRects = new Dictionary<Rect, bool>();
    private static Matrix4x4 s_GUIMatrixInv = Matrix4x4.identity;
    public static Matrix4x4 GUIMatrixInv
    {
        set
        {
            s_GUIMatrixInv = value;
        }
        get
        {
            return s_GUIMatrixInv;
        }
    }

    public static bool IsMouseOverRect(Rect pRect)
    {
       Vector3 tempMousePos = Input.mousePosition;
       // Input.mousePosition has its origin at the bottom left while GUI space starts at the top
       // left, so y is flipped before the inverse matrix maps the point.
       tempMousePos.y = Screen.height - tempMousePos.y;
       tempMousePos = s_GUIMatrixInv.MultiplyPoint3x4(tempMousePos);
       return pRect.Contains(tempMousePos);
    }

    public static bool IsTouchOverRect(Rect pRect, Vector2 pTochPosition)
    {
        pTochPosition.y = Screen.height - pTochPosition.y;
        pTochPosition = s_GUIMatrixInv.MultiplyPoint3x4(pTochPosition);
        return pRect.Contains(pTochPosition);
    }

    public static void GUISoundButtonOnLevelWasLoaded()
    {
        s_overRects.Clear();
    }

    public static bool GUISoundButton(Rect pRect, String pText, GUIMyISoundHandler pSoundHandler)
    {
        return GUISoundButton(pRect, pText, pSoundHandler, "Button");
    }

    public static bool GUISoundButton(Rect pRect, String pText, GUIMyISoundHandler pSoundHandler, String pStyle)
    {
        // Hover tracking runs before the button is drawn, whether or not it is clicked this event.
        OverSound(pRect, pSoundHandler);
        if (GUI.Button(pRect, pText, pStyle))
        {
            if (pSoundHandler != null)
            {
                pSoundHandler.PlayButtonClickSound();
            }
            return true;
        }
        return false;
    }

    public static bool GUISoundButton(Rect pRect, String pText, GUIMyISoundHandler pSoundHandler, GUIStyle pStyle)
    {
        OverSound(pRect, pSoundHandler);
        if (GUI.Button(pRect, pText, pStyle))
        {
            if (pSoundHandler != null)
            {
                pSoundHandler.PlayButtonClickSound();
            }
            return true;
        }
        return false;
    }

    private static void OverSound(Rect pRect, GUIMyISoundHandler pSoundHandler)
    {
        if (pSoundHandler != null)
        {
            if (IsMouseOverRect(pRect))
            {
                // The sound plays only on the change from not-over to over; a rect with no entry
                // yet counts as not-over.
                if (!s_overRects.ContainsKey(pRect) || !s_overRects[pRect])
                {
                    pSoundHandler.PlayButtonOverSound();
                    s_overRects[pRect] = true;
                }
            }
            else
            {
                // Leaving the rect re-arms the hover sound for the next time the mouse enters.
                s_overRects[pRect] = false;
            }
        }
    }
}
