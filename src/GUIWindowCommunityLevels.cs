/*
 * Shows the community-levels page: a GUIMyCommunityTab listing levels plus a home button back to
 * the PLAY window. These elements are built lazily on the first Draw after each Rebuild. Deleting
 * a level goes through a confirm popup that removes the level's data file and, if its metadata was
 * edited, removes that too and calls GUIMyCommunityTab.DownloadMeta for it. Each delete or
 * download ends by asking the PLAY window to rebuild its level selection.
 */
using UnityEngine;

public class GUIWindowCommunityLevels : GUIWindowWithLevelPreviewBase {
    bool m_isDrawn;

    public GUIWindowCommunityLevels( GUIBase parent ) : base( parent ) {
    }


    public override void Rebuild() {
        base.Rebuild();
        
        // Clearing the flag makes the next Draw add the tab and back button again.
        m_isDrawn = false;
    }
    
    public override void Draw() {
        base.Draw();

        if( !m_isDrawn ) {
            // Set before loading so the elements are added once per Rebuild, not on every later
            // Draw.
            m_isDrawn = true;
            LoadCommunityLevels();
        }
    }

    private void LoadCommunityLevels() {
        Rect communityTabRect = new Rect( 20, MyConst.AD_CLEARANCE_TOP, MyConst.SCREEN_WIDTH - 40, MyConst.SCREEN_HEIGHT - MyConst.AD_CLEARANCE_TOP - (47.5f) - 10 );
        m_uiContainer.Add( new GUIMyCommunityTab( m_parent, this, communityTabRect, OnLevelButtonClick, OnLevelDeleteButtonClick, OnLevelDataDownloaded ) );

        //add back button
        Rect backButtonRect = new Rect( 40, MyConst.SCREEN_HEIGHT - 95 - 10, 95, 95 );
        m_uiContainer.Add( new GUIMyButton( backButtonRect, string.Empty, delegate() {
            GUIMainMenu.Instance.SetNextWindow( GUIWindowType.PLAY );
        }, true, "v3_btn_home" ) );
    }

    private void OnLevelDeleteButtonClick( GUIMyLevelDownloadListing p_levelToDelete ) {
		GUIMyText txt  = new GUIMyText( MyConst.MF_POPUP_BIG_RECT, "Do you really want to delete\n'" + p_levelToDelete.text + "'?\nIf you have modified this level\nALL CHANGES WILL BE LOST!", "v3_popup_text_big" );		
		GUIWindowPopupCircleButtons popup = new GUIWindowPopupCircleButtons( m_parent, MyConst.MF_POPUP_BIG_RECT,
        	                                                                 "Delete?", txt, GUIWindowPopupCircleButtons.ButtonType.CLOSE,
            	                                                             GUIWindowPopupCircleButtons.ButtonType.ACCEPT );
        popup.AddOnButtonFunction( GUIWindowPopupCircleButtons.ButtonType.ACCEPT, delegate() {
			// Read before Delete() so the edited state is known after the listing is removed; it
			// decides whether the meta file also goes.
			bool wasEdited = p_levelToDelete.IsMetaModified;
			
			p_levelToDelete.Delete();

			// The data file is always deleted; the meta file is deleted and requested again only
			// when it was edited, so unedited meta stays.
			UtilityPlatformIO.Delete(UtilityLevelSerialization.GetFilePathData(p_levelToDelete.text, false, true));
			if( wasEdited ) {
				UtilityPlatformIO.Delete(UtilityLevelSerialization.GetFilePathMeta(p_levelToDelete.text, false, true));
				GUIMyCommunityTab.DownloadMeta( p_levelToDelete , p_levelToDelete.text);
			}
			OnLevelDataDownloaded();
        } );
        SetPopup( popup );
    }

    /// <summary>
    /// The cast assumes the window registered for PLAY is a GUIWindowPlay; any other type throws
    /// InvalidCastException.
    /// </summary>
    void OnLevelDataDownloaded() {
        ( ( GUIWindowPlay )GUIMainMenu.Instance.GetWindow( GUIWindowType.PLAY ) ).RebuildLevelSelection();
    }
}
