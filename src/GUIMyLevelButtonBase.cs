/*
 * Base for level-selection buttons that move toward a target rect over time; each subclass does
 * the moving in LerpRect, with RECT_LERP_SPEED available.
 */
using UnityEngine;


public abstract class GUIMyLevelButtonBase : GUIMyElementBase
{
    protected const float RECT_LERP_SPEED = 8.0f;
    protected Rect m_rect;
    private bool m_isClickable = true;



    protected abstract void LerpRect( Rect p_rect );



    public bool IsClickable
    {
        get { return m_isClickable; }
        set { m_isClickable = value; }
    }


    public Rect rect
    {
        get { return m_rect; }
        set
        {
            // The setter never writes m_rect; a changed target goes to LerpRect, and an equal one
            // does nothing.
            if( m_rect != value )
            {
                LerpRect( value );
            }
        }
    }


    /// <summary>
    /// Writes m_rect at once, then also passes it to LerpRect as the target.
    /// </summary>
    public void ForceRect( Rect p_rect )
    {
        m_rect = p_rect;
        LerpRect( m_rect );
    }
}
