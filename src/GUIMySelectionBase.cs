/*
 * Base for left/right pickers whose m_selectedIndex runs from 0 to MaxIndex and starts at 1. A
 * subclass constructor calls InitSelectedButtons once SelectionRect is valid, and Draw needs those
 * buttons to exist. An arrow click clamps the index and calls the virtual UpdateSelectedButtons,
 * which subclasses extend.
 */
using UnityEngine;


public abstract class GUIMySelectionBase : GUIMyElementBase
{
    protected int m_selectedIndex = 1;
    protected GUIMyButton m_leftBtn;
    protected GUIMyButton m_rightBtn;



    protected abstract int MaxIndex { get; }
    protected abstract Rect SelectionRect { get; }



    public GUIMySelectionBase()
    {

    }



    public override void Draw( GUIMyISoundHandler pSound )
    {
        this.m_leftBtn.Draw( pSound );
        this.m_rightBtn.Draw( pSound );
    }



    /// <summary>
    /// Disables and greys the arrow at each end: left at index 0, right at MaxIndex.
    /// </summary>
    protected virtual void UpdateSelectedButtons()
    {
        if( this.m_leftBtn != null )
        {
            this.m_leftBtn.isActive = this.m_selectedIndex > 0;
            this.m_leftBtn.color = this.m_leftBtn.isActive ? Color.white : MyConst.DISABLED_COLOR;
        }

        if( this.m_rightBtn != null )
        {
            this.m_rightBtn.isActive = this.m_selectedIndex < this.MaxIndex;
            this.m_rightBtn.color = this.m_rightBtn.isActive ? Color.white : MyConst.DISABLED_COLOR;
        }

        return;
    }



    protected void InitSelectedButtons()
    {
        Rect selectionRect = this.SelectionRect;

        // 95×95 arrows centred on the left and right edges of SelectionRect, at its vertical
        // centre.
        Rect rect = new Rect( selectionRect.xMin - 47.5f, selectionRect.center.y - 47.5f, 95.0f, 95.0f );
        Rect rectRight = new Rect( rect );
        rectRight.x = selectionRect.xMax - 47.5f;

        this.m_leftBtn = new GUIMyButton( rect, string.Empty, new GUIMyButton.ButtonFunction( () =>
            {
                m_selectedIndex = Mathf.Max( 0, m_selectedIndex - 1 );
                UpdateSelectedButtons();
            } ), true, "v3_btn_left" );

        this.m_rightBtn = new GUIMyButton( rectRight, string.Empty, new GUIMyButton.ButtonFunction( () =>
            {
                m_selectedIndex = Mathf.Min( MaxIndex, m_selectedIndex + 1 );
                UpdateSelectedButtons();
            } ), true, "v3_btn_right" );
    }
}
