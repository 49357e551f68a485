/*
 * Carousel of level buttons with the selected one in the middle slot and up to two neighbours on
 * each side, smaller the further out. m_buttons holds Level Editor at 0, the levels at 1..n and
 * Community Levels last, and the base arrows move m_selectedIndex across the whole array. Each
 * Draw gives every visible button the rect of its slot; each selection change resets buttons three
 * places away to a zero-size point at the middle slot's centre.
 */
using UnityEngine;
using System;


public class GUIMyLevelSelection : GUIMySelectionBase
{
    /// <summary>
    /// Slot index of the selected button in m_rects; offsets -2..2 map to slots 0..4.
    /// </summary>
    private const int RECT_MIDDLE_INDEX = 2;

    private GUIMyLevelButtonBase[] m_buttons;
    private Rect[] m_rects;
    private Rect m_hiddenRect;



    public GUIMyLevelSelection( string[] p_levelNames, bool[] p_isBuiltIn, bool[] p_isFinished, bool[] p_isUnlocked,
                                System.Action[] p_functions, System.Action p_onLevelEditorButton, System.Action p_onCommunityLevelsButton )
    {
        // On a mismatch the constructor returns early, leaving m_buttons null.
        if( p_levelNames.Length != p_isBuiltIn.Length || p_levelNames.Length != p_isFinished.Length
            || p_levelNames.Length != p_isUnlocked.Length || p_levelNames.Length != p_functions.Length )
        {
            Debug.LogError( "GUIMyLevelSelection: wrong parameter array length!" );
            return;
        }

        // InitRects must come first because SelectionRect reads m_rects, and InitSelectedButtons
        // uses it to place the arrows.
        InitRects();

        InitSelectedButtons();

        // Two extra entries for the editor and community buttons at the two ends.
        m_buttons = new GUIMyLevelButtonBase[ p_levelNames.Length + 2 ];

        m_buttons[0] = new GUIMyLevelButtonSimple( m_rects[RECT_MIDDLE_INDEX], "Level\nEditor", () => p_onLevelEditorButton() );
        m_buttons[m_buttons.Length - 1] = new GUIMyLevelButtonSimple( m_rects[RECT_MIDDLE_INDEX], "Community\nLevels", () => p_onCommunityLevelsButton() );

        // init level buttons
        InitLevelButtons( p_levelNames, p_isBuiltIn, p_isFinished, p_isUnlocked, p_functions );
        // Arrow states are refreshed only after InitLevelButtons may have moved m_selectedIndex.
        UpdateSelectedButtons();
    }


    /// <summary>
    /// Returns null while the editor or community button is selected.
    /// </summary>
    public GUIMyLevelButton GetSelectedLevelButton()
    {
        if( m_selectedIndex >= 0 && m_selectedIndex < m_buttons.Length && m_buttons[m_selectedIndex] is GUIMyLevelButton )
        {
            return m_buttons[m_selectedIndex] as GUIMyLevelButton;
        }

        return null;
    }


    protected override int MaxIndex
    {
        get { return m_buttons.Length - 1; }
    }


    protected override Rect SelectionRect
    {
        get { return m_rects[RECT_MIDDLE_INDEX]; }
    }


    /// <summary>
    /// Outer pair first and the selected button last, so nearer buttons draw over farther ones.
    /// </summary>
    public override void Draw( GUIMyISoundHandler pSound )
    {
        // render order per priority
        DrawButton( -2, pSound );
        DrawButton(  2, pSound );
        DrawButton( -1, pSound );
        DrawButton(  1, pSound );
        DrawButton(  0, pSound );

		base.Draw(pSound);
	}


    private void DrawButton( int p_indexOffset, GUIMyISoundHandler pSound )
    {
        int index = m_selectedIndex + p_indexOffset;

        if( index >= 0 && index < m_buttons.Length )
        {
            // Assigning through the rect property hands the slot to the button's LerpRect; only
            // the middle button is clickable.
            Rect rect = m_rects[p_indexOffset + RECT_MIDDLE_INDEX];
            m_buttons[index].rect = rect;
            m_buttons[index].IsClickable = p_indexOffset == 0;
            m_buttons[index].Draw( pSound );
        }
    }


    private void HideButton( int p_indexOffset )
    {
        int index = m_selectedIndex + p_indexOffset;

        if( index >= 0 && index < m_buttons.Length )
        {
            m_buttons[index].ForceRect( m_hiddenRect );
        }
    }


    /// <summary>
    /// Middle slot height is the box height minus 39+95+5+16, width is 1.328125 times that, then
    /// both get 16 added. For a box height of 400: 245 high and about 325.4 wide, giving 341.4 ×
    /// 261, with the top 44 below the box's top.
    /// </summary>
    private void InitRects()
    {
        float scaledHeight = MyConst.Rects.LEVEL_BOX_RECT.height - 39.0f - 95.0f - 5.0f - 16.0f;

        float scaledWidth = 1.328125f * scaledHeight;

        scaledHeight += 16.0f;
        scaledWidth += 16.0f;

        m_rects = new Rect[5];
        m_rects[2] = new Rect( MyConst.Rects.LEVEL_BOX_RECT.center.x - scaledWidth * 0.5f,
                               MyConst.Rects.LEVEL_BOX_RECT.yMin + 39.0f + 5.0f, scaledWidth, scaledHeight );
        m_hiddenRect = new Rect( m_rects[2].center.x, m_rects[2].center.y, 0.0f, 0.0f );

        // 3/4ths of middle
        for( int i = 1; i <= 3; i += 2 )
        {
            m_rects[i] = new Rect( m_rects[2] );
            m_rects[i].width *= 0.75f;
            m_rects[i].height *= 0.75f;
            // Shifting by 0.125 of the middle height centres the 3/4-size rect vertically on the
            // middle one.
            m_rects[i].y += m_rects[2].height * 0.5f * 0.25f;
        }

        // mirrored on x-axis from middle
        m_rects[1].x = m_rects[2].xMin - 0.184f * m_rects[1].width;
        m_rects[3].x = m_rects[2].xMax - ( m_rects[3].width - 0.184f * m_rects[3].width );

        // save same rects
        m_rects[0] = new Rect( m_rects[1] );
        m_rects[4] = new Rect( m_rects[3] );

        // 56.8% of the middles
        m_rects[0].width *= 0.568f;
        m_rects[0].height *= 0.568f;
        m_rects[4].width *= 0.568f;
        m_rects[4].height *= 0.568f;

        // move in so there is a small space
        m_rects[0].y += m_rects[1].height * 0.5f * 0.432f;
        m_rects[4].y += m_rects[3].height * 0.5f * 0.432f;

        // mirrored on x-axis from 3/4th
        m_rects[0].x = m_rects[1].xMin - 0.136f * m_rects[0].width;
        m_rects[4].x = m_rects[3].xMax - ( m_rects[4].width - 0.136f * m_rects[4].width );
    }


    /// <summary>
    /// Level i becomes button i+1. If every level is finished, the selection keeps its current
    /// value, which by default is 1, the first level.
    /// </summary>
    private void InitLevelButtons( string[] p_levelNames, bool[] p_isBuiltIn, bool[] p_isFinished, bool[] p_isUnlocked, System.Action[] p_functions )
    {
        int firstUnfinishedIndex = -1;

        for( int i = 0; i < p_levelNames.Length; ++i )
        {
            int indexOffset = i + 1;

            m_buttons[indexOffset] = new GUIMyLevelButton( m_rects[RECT_MIDDLE_INDEX], p_levelNames[i], p_isBuiltIn[i], p_isFinished[i], p_isUnlocked[i], p_functions[i] );

            if( firstUnfinishedIndex == -1 && !p_isFinished[i] )
            {
                firstUnfinishedIndex = indexOffset;
            }
        }

        // select the first unfinished level
        if( firstUnfinishedIndex != -1 )
        {
            m_selectedIndex = firstUnfinishedIndex;
        }
    }


    /// <summary>
    /// Offsets ±3 lie just outside the drawn range of ±2.
    /// </summary>
    protected override void UpdateSelectedButtons()
    {
        base.UpdateSelectedButtons();

        HideButton( -3 );
        HideButton( 3 );
    }
}
