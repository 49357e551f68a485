/*
 * Draws a medal slot, a star for trick levels and a clock otherwise, rotated about its centre, and
 * can play an award animation. After a delay, a large gold icon flies in from the lower left along
 * a Bézier curve, lands on the grey slot, shakes, and can then swell with a sound. HandleAnimState
 * runs on each Draw and steps WAIT→MOVE_IN→FALL_DOWN→BLINK→(TADA)→FINISHED, timing each state from
 * m_startTime in unscaled real time. Without a medal it starts as FINISHED and draws only the grey
 * icon.
 */
using UnityEngine;


public class GUIMyMedal : GUIMyElementBase
{
    private const float WAIT_DURATION = 0.5f;
    private const float MOVE_DURATION = 0.15f;
    private const float FALL_DURATION = 0.4f;
    private const float BLINK_DURATION = 0.5f;
    private const float TADA_DURATION = 1.25f;

    private Texture2D m_goldTex;
    private Texture2D m_greyTex;
    private BezierRects m_animatedRect;
    private GUIMyIcon m_medalIconAnimated;
    private GUIMyIcon m_medalIcon;
    private Matrix4x4 m_guiMatrix;

    private AnimState m_state;
    private float m_startTime;
    private bool m_isTaDa;



    public GUIMyMedal( Rect p_endRect, float p_rotation, LevelLoader.GUIType p_levelType, bool p_isMedal, float p_timeOffset, bool p_isTaDa = false )
    {
        m_isTaDa = p_isTaDa;

        // Translate to the centre, rotate p_rotation degrees about Z, translate back, which
        // rotates about the end rect's centre.
        m_guiMatrix = Matrix4x4.TRS( new Vector3( p_endRect.center.x, p_endRect.center.y ), Quaternion.identity, Vector3.one );
        m_guiMatrix *= Matrix4x4.TRS( Vector3.zero, Quaternion.Euler( Vector3.forward * p_rotation ), Vector3.one );
        m_guiMatrix *= Matrix4x4.TRS( -new Vector3( p_endRect.center.x, p_endRect.center.y ), Quaternion.identity, Vector3.one );

        SetMedalTextures( p_levelType );

        m_medalIcon = new GUIMyIcon( p_endRect, m_greyTex );

        if( p_isMedal )
        {
            m_state = AnimState.WAIT;

            // The animated icon is half the screen height in size, lies wholly left of the screen,
            // and has its centre on the bottom edge of the screen.
            float scaledSize = MyConst.SCREEN_HEIGHT * 0.5f;
            Rect startRect = new Rect( -scaledSize * 1.5f, MyConst.SCREEN_HEIGHT - scaledSize * 0.5f, scaledSize, scaledSize );
            m_medalIconAnimated = new GUIMyIcon( startRect, m_goldTex );

            // bezier curve
            Vector3 startPos = new Vector3( startRect.center.x, startRect.center.y, scaledSize / p_endRect.width );
            Vector3 anchorPos = new Vector3( p_endRect.center.x, p_endRect.center.y, startPos.z * 1.5f );
            Vector3 helperPos = new Vector3( anchorPos.x + 47.5f, anchorPos.y + 95.0f, ( anchorPos.z + 1.0f ) * 0.5f );
            Vector3 endPos = new Vector3( p_endRect.center.x, p_endRect.center.y, 1.0f );

            m_animatedRect = new BezierRects( p_endRect, startPos, anchorPos, helperPos, endPos );
        }
        else
        {
            m_state = AnimState.FINISHED;
        }

        // A positive p_timeOffset puts m_startTime in the future, so elapsed time stays below zero
        // until it passes.
        m_startTime = Time.realtimeSinceStartup + p_timeOffset;
    }



    public override void Draw( GUIMyISoundHandler pSound )
    {
        Matrix4x4 guiMatrix = GUI.matrix;

        // The medal matrix is multiplied onto whatever matrix is already set, and that matrix is
        // restored afterwards.
        GUI.matrix *= m_guiMatrix;
        m_medalIcon.Draw( pSound );

        HandleAnimState( pSound );
        if( m_medalIconAnimated != null )
        {
            m_medalIconAnimated.Draw( pSound );
        }

        GUI.matrix = guiMatrix;
    }



    private void SetMedalTextures( LevelLoader.GUIType p_levelType )
    {
        if( DatabaseHelper.IsTrickLevel( p_levelType ) )
        {
            m_goldTex = MyConst.Textures.STAR_GOLD;
            m_greyTex = MyConst.Textures.STAR_GREY;
        }
        else
        {
            m_goldTex = MyConst.Textures.CLOCK_GOLD;
            m_greyTex = MyConst.Textures.CLOCK_GREY;
        }
    }


    private void HandleAnimState( GUIMyISoundHandler pSound )
    {
        if( m_state == AnimState.FINISHED )
        {
            return;
        }
        else if( m_state == AnimState.WAIT )
        {
            if( Time.realtimeSinceStartup - m_startTime >= WAIT_DURATION )
            {
                pSound.PlayCustomSound( MyConst.Sounds.MEDAL_FALL );
                m_state = AnimState.MOVE_IN;
                m_startTime = Time.realtimeSinceStartup;
            }
        }
        else if( m_state == AnimState.MOVE_IN )
        {
            // MOVE_IN covers curve parameter 0 to 0.34 in 0.15 s; FALL_DOWN covers the rest in 0.4
            // s.
            float percentage = ( Time.realtimeSinceStartup - m_startTime ) / MOVE_DURATION;

            if( percentage >= 1.0f )
            {
                m_medalIconAnimated.rect = m_animatedRect.GetRectAtTime( 0.34f );
                m_state = AnimState.FALL_DOWN;
                m_startTime = Time.realtimeSinceStartup;
            }
            else
            {
                m_medalIconAnimated.rect = m_animatedRect.GetRectAtTime( percentage * 0.34f );
            }
        }
        else if( m_state == AnimState.FALL_DOWN )
        {
            float percentage = ( Time.realtimeSinceStartup - m_startTime ) / FALL_DURATION;

            if( percentage >= 1.0f )
            {
                m_medalIconAnimated.rect = m_animatedRect.GetRectAtTime( 1.0f );
                // On landing, the gold icon replaces the grey one and the animated field is
                // cleared, so Draw draws the medal only once.
                m_medalIcon = m_medalIconAnimated;
                m_medalIcon.isAnimated = true;
                m_medalIconAnimated = null;
                m_state = AnimState.BLINK;
                m_startTime = Time.realtimeSinceStartup;
            }
            else
            {
                // For example, 0.2 s into FALL_DOWN gives percentage 0.5 and curve parameter 0.34
                // + 0.5 × 0.66 = 0.67.
                m_medalIconAnimated.rect = m_animatedRect.GetRectAtTime( 0.34f + percentage * ( 1.0f - 0.34f ) );
            }
        }
        else if( m_state == AnimState.BLINK )
        {
            // With TaDa, BLINK ends on its first frame and goes straight to TADA with its sound.
            if( m_isTaDa || Time.realtimeSinceStartup - m_startTime >= BLINK_DURATION )
            {
                if( m_isTaDa )  { pSound.PlayCustomSound( MyConst.Sounds.TADA ); }
                
                m_medalIcon.rect = m_animatedRect.GetRectAtTime( 1.0f );
                m_state = m_isTaDa ? AnimState.TADA : AnimState.FINISHED;
                m_startTime = Time.realtimeSinceStartup;
            }
            else
            {
                float percentage = ( Time.realtimeSinceStartup - m_startTime ) / BLINK_DURATION;

                // Noise offsets the rest rect by about ±10 on each axis, and the lerp toward the
                // rest rect by percentage fades the shake out over 0.5 s.
                Rect startRect = new Rect( m_animatedRect.GetRectAtTime( 1.0f ) );

                Rect endRect = new Rect( startRect );
                endRect.center = endRect.center + 20.0f * new Vector2( ( Mathf.PerlinNoise( Time.realtimeSinceStartup * 16.0f, 1.0f ) - 0.50f ),
                                                                      ( Mathf.PerlinNoise( 1.0f, Time.realtimeSinceStartup * 16.0f ) - 0.50f ) );

                m_medalIcon.rect = UtilityGUI.LerpRect( endRect, startRect, percentage );
            }
        }
        else if( m_state == AnimState.TADA )
        {
            if( Time.realtimeSinceStartup - m_startTime >= TADA_DURATION )
            {
                m_medalIcon.rect = m_animatedRect.GetRectAtTime( 1.0f );
                m_state = AnimState.FINISHED;
            }
            else
            {
                // timeRatio rises as sqrt(t/0.6) to 1 over the first 60%, then falls as (1−t)/0.4
                // to 0; FALL_DURATION is 0.4, so both branches give 1 at t = 0.6. At t = 0.3 the
                // ratio is about 0.71 and the icon is 1.71 times its size.
                float timeRatio = ( Time.realtimeSinceStartup - m_startTime ) / TADA_DURATION;
                if( timeRatio > 0.6f )
                {
                    timeRatio = ( 1.0f - timeRatio ) / FALL_DURATION;
                }
                else
                {
                    timeRatio *= 1.0f / 0.6f;
                    timeRatio = Mathf.Sqrt( timeRatio );
                }

                Rect startRect = new Rect( m_animatedRect.GetRectAtTime( 1.0f ) );

                Rect endRect = new Rect( startRect );
                // Grows up to twice the size about the same centre, with a jitter scaled by
                // timeRatio.
                endRect.width *= 1.0f + timeRatio;
                endRect.height *= 1.0f + timeRatio;
                endRect.center = startRect.center;

                Rect endRect2 = new Rect( endRect );
                endRect2.center = endRect2.center + timeRatio * 10.0f * new Vector2( ( Mathf.PerlinNoise( Time.realtimeSinceStartup * 20.0f, 1.0f ) - 0.50f ),
                                                                                     ( Mathf.PerlinNoise( 1.0f, Time.realtimeSinceStartup * 20.0f ) - 0.50f ) );

                m_medalIcon.rect = endRect2;
            }
        }
    }



    private enum AnimState
    {
        WAIT,
        MOVE_IN,
        FALL_DOWN,
        BLINK,
        TADA,
        FINISHED
    }
}
