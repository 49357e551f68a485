/*
 * Horizontal loading bar in the middle of the screen whose fill grows from left to right as
 * Progress goes from 0 to 1.
 */
using UnityEngine;
using System;


public class GUIMyLoadingBar : GUIMyElementBase
{
    private const string LOADING_TEXT = "Loading...";

    private float m_progress;
    private Rect m_bgRect;
    private Rect m_fillRect;
    private float m_fillXMax;



    public GUIMyLoadingBar()
    {
        // Spans 30% to 70% of the screen width at half its height; the height given here is 0.
        m_bgRect = new Rect( MyConst.SCREEN_WIDTH * 0.3f, MyConst.SCREEN_HEIGHT * 0.5f,
                                MyConst.SCREEN_WIDTH * 0.4f, 0.0f );

        m_fillRect = new Rect( m_bgRect );

        // The fill is inset 13 on the left and 14 on the right; m_fillXMax keeps the full right
        // edge.
        m_fillRect.xMin += 13.0f;
        m_fillRect.xMax -= 14.0f;

        m_fillXMax = m_fillRect.xMax;

        UpdateRects();
    }


    public float Progress
    {
        set
        {
            // Clamped to 0..1, and the rects are recomputed only when the value changes.
            float progress = Mathf.Clamp01( value );

            if( m_progress != progress )
            {
                m_progress = progress;

                UpdateRects();
            }
        }

        get { return m_progress; }
    }


    public Rect BackgroundRect
    {
        get { return m_bgRect; }
    }


    public override void Draw( GUIMyISoundHandler pSound )
    {
            GUI.Box(m_bgRect, LOADING_TEXT, "v3_loading_bar_bg");
            GUI.Box(m_fillRect, "", "v3_loading_bar_fill");
    }



    private void UpdateRects()
    {
        // With the fill running from 100 to 300 and progress 0.25, xMax becomes 150 while xMin
        // stays at 100.
        m_fillRect.xMax = Mathf.Lerp( m_fillRect.xMin, m_fillXMax, m_progress );
    }
}
