/*
 * Full-screen modal asking whether to quit: a dark cover, a headed box and two 95×95 buttons
 * sitting on the box's bottom edge. Accept starts UtilityPlatform.Quit as a coroutine on the
 * shared worker; close raises OnClose and then sets IsClosed, which the owner reads to drop the
 * dialog. In the LevelEditor scene it sets its own GUI matrix and skin for this draw and puts the
 * skin back afterwards.
 */
using UnityEngine;
using System;


public class GUIMyExitDialog : GUIMyElement
{
    public bool IsClosed;       // true...remove this GUI object from list

    public EventHandler OnClose;

    private GUIMyBoxWithHeading m_bg;
    private Rect m_screenRect;

    private Rect m_rateBtnRect;
    private Rect m_exitBtnRect;
    private Rect m_backBtnRect;

    private Rect m_removeAdsOrUnlockAllRect;



    // loading
    private bool m_isLoading;
    private GUIWindowPopupLoading m_loadingPopup;


    /// <summary>
    /// The popup is widened to at least 495 wide and recentred on MyConst.MF_POPUP_BIG_RECT.
    /// </summary>
    public GUIMyExitDialog( GUIMyISoundHandler p_sound ) : base( MyConst.MF_POPUP_BIG_RECT, string.Empty, true )
    {
        this.m_loadingPopup = new GUIWindowPopupLoading( p_sound );

        if( rect.width < 495.0f )
        {
            rect.width = 495.0f;
            rect.center = MyConst.MF_POPUP_BIG_RECT.center;
        }

        this.m_screenRect = MyConst.Rects.FULL_SCREEN_OVERSIZED;

        bool bodyTextEmpty = true;
        this.m_bg = new GUIMyBoxWithHeading( rect, "Exit Game?", string.Empty, GUIMyBoxWithHeading.Size.BIG );

        if( !string.IsNullOrEmpty(this.m_bg.m_bodyText) )
        {
          bodyTextEmpty = false;
        }

		this.m_rateBtnRect = new Rect( rect.center.x - 95.0f, rect.yMax - 60.0f - 47.5f - 5.0f, 190.0f, 60.0f );

        // With no body text only the heading shows, so the box is cut to its bottom 135 units,
        // centred vertically on screen and narrowed by 70 on each side.
        if( bodyTextEmpty )
        {
            Rect newRect = this.m_bg.rect;

            newRect.yMin = newRect.yMax - 135.0f;
            newRect.center = new Vector2( newRect.center.x, MyConst.SCREEN_HEIGHT * 0.5f );
            newRect.xMin += 70.0f;
            newRect.xMax -= 70.0f;

            this.m_bg.rect = newRect;
        }

        // Back is centred 52.5 left of the box centre on its bottom edge and exit sits 105 to its
        // right, so the centres are at ±52.5, leaving 10 between the 95-wide buttons.
        this.m_backBtnRect = new Rect( 0.0f, 0.0f, 95.0f, 95.0f );
        this.m_backBtnRect.center = new Vector2( m_bg.rect.center.x - 52.5f, m_bg.rect.yMax );

        this.m_exitBtnRect = new Rect( m_backBtnRect );
        this.m_exitBtnRect.x += 105.0f;
    }



    public override void DrawActive( GUIMyISoundHandler pSound )
    {
        GUISkin guiSkin = null;

        if( Application.loadedLevelName == "LevelEditor" )
        {
            GUI.matrix = MyConst.GUI_MATRIX;
            guiSkin = GUI.skin;
            GUI.skin = MyConst.FBGUISkin;
        }

        // When loading is on and the popup has closed, CancelClose is called on it and the dialog
        // goes back to drawing its own body.
        if( m_isLoading && m_loadingPopup.IsClosed )
        {
            m_loadingPopup.CancelClose();
            m_isLoading = false;
        }

        GUI.Box( m_screenRect, string.Empty, "v3_black_screen" );

        if( m_isLoading )
        {
            m_loadingPopup.Update();
            m_loadingPopup.Draw();
        }
        else
        {
            m_bg.Draw( pSound );

            if( GUI.Button( m_exitBtnRect, string.Empty, "v3_btn_accept" ) )
            {
                UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
                worker.StartCoroutine( UtilityPlatform.Quit() );
            }

            if( GUI.Button( m_backBtnRect, string.Empty, "v3_btn_close" ) )
            {
                if( this.OnClose != null )
                {
                    this.OnClose( this, EventArgs.Empty );
                }

                IsClosed = true;
            }
        }

        // guiSkin is set only on the LevelEditor path; the matrix goes back to identity, not to
        // the value it had before.
        if( guiSkin != null )
        {
            GUI.matrix = Matrix4x4.identity;
            GUI.skin = guiSkin;
        }
    }
}
