/*
 * A popup that previews one level and lets the player start it in race or trick mode, either alone
 * or through a split-screen popup. The constructor adds the title, then builds the play UI at once
 * when the serialization version is supported. When the version is 255 it first loads the level's
 * metadata; otherwise it shows a version error. It also switches the main menu camera to its TV
 * state and asks a TV object in the scene to show the preview, which Close undoes. The static
 * s_isNextPreviewMultiplayerOnly flag is read here and then reset, turning the box clicks into
 * split-screen starts.
 */
using UnityEngine;
using System;

public class GUIWindowLevelPreviewPopup : GUIMyWindowPopupBase {

	/// <summary>
	/// Applies only to the next popup built: the constructor resets it to false at its end.
	/// </summary>
	public static bool s_isNextPreviewMultiplayerOnly = false;

    public GUIWindowLevelPreviewPopup( GUIBase p_parent, string p_levelName, bool p_isBuiltIn, byte p_serialVersion, Action<LevelLoader.GUIType> p_onContinue ) : base( p_parent ) {

        Rect popupTitle = new Rect( 0, MyConst.SCREEN_HEIGHT - 45, MyConst.SCREEN_WIDTH, 45 );
        // Underscores in the level name show as spaces in the title.
        AddElement( new GUIMyText( popupTitle, "<size=35>" + p_levelName.Replace("_", " ") + "</size>", "label" ) );

        if( LE_SaveLoad.IsSerializationVersionSupported( p_serialVersion ) ) {
            ShowLevelUI( p_parent, p_levelName, p_isBuiltIn, p_serialVersion, p_onContinue );
        }
        else if( p_serialVersion == 255 ) {
            // Maybe from server?!
            bool isMultiplayerOnly = s_isNextPreviewMultiplayerOnly;  //reset below before the callback builds the UI
            // The meta load may complete after the constructor has returned and reset the static
            // flag. So the captured copy is put back only around the ShowLevelUI call and then
            // cleared again.
            GUIMyWindowPopupBase loadingPopup = UtilityGUI.ShowLoadingPopup( p_parent, this );
            UtilityLevelSerialization.LoadLevelMetaOnly( p_levelName, false, true, false, ( pMeta ) => {

                loadingPopup.Close();
                // Meta that is null, still reports 255, or has an unsupported version gets the
                // mismatch error.
                if( pMeta != null && pMeta.Version != 255 && LE_SaveLoad.IsSerializationVersionSupported( pMeta.Version ) ) {
                    s_isNextPreviewMultiplayerOnly = isMultiplayerOnly;
                    ShowLevelUI( p_parent, p_levelName, p_isBuiltIn, p_serialVersion, p_onContinue );
                    s_isNextPreviewMultiplayerOnly = false;
                }
                else {
                    ShowVersionMismatchUI();
                }

            } );
        }
        else {
            ShowVersionMismatchUI();
        }

        //Start Rendering
        (MainMenuCamera.Instance).SetState( MainMenuCamera.State.STATE_TV );
        // FindObjectOfType returns null when no TV is in the scene, and the preview is then
        // skipped.
        TV tv = GameObject.FindObjectOfType( typeof( TV ) ) as TV;
        if( tv != null ) {
            tv.ShowLevelPreview( p_levelName, p_isBuiltIn );
        }

		s_isNextPreviewMultiplayerOnly = false;
    }

	/// <summary>
	/// After base.Close, restores the default camera state and hides the preview on any TV found in
	/// the scene.
	/// </summary>
	public override void Close() {
		base.Close();
		//Stop Rendering
		(MainMenuCamera.Instance).SetState( MainMenuCamera.State.STATE_DEFAULT );
		TV tv = GameObject.FindObjectOfType( typeof( TV ) ) as TV;
		if( tv != null ) {
			tv.HideLevelPreview();
		}
	}
	

    private void ShowLevelUI( GUIBase p_parent, string p_levelName, bool p_isBuiltIn, byte p_serialVersion, Action<LevelLoader.GUIType> p_onContinue ) {
        // Both split-screen handlers open a GUIWindowSplitScreenPopup for their mode and pass
        // p_onContinue on to it.
        GUIMyButton.ButtonFunction playSingleTrick = delegate() {
            SetPopup( new GUIWindowSplitScreenPopup( p_parent, p_levelName, LevelLoader.GUIType.TRICK, p_onContinue ) );
        };
        GUIMyButton.ButtonFunction playSingleRace = delegate() {
            SetPopup( new GUIWindowSplitScreenPopup( p_parent, p_levelName, LevelLoader.GUIType.RACE, p_onContinue ) );
        };

        // Box size follows screen width: a 1280-wide screen gives 227.84 by about 221.
        float boxWidth = MyConst.SCREEN_WIDTH * 0.178f;
        float boxHeight = boxWidth * 0.97f;

        // Sits 133.5 from the left, with its bottom 125 above the screen's bottom edge.
        Rect raceBox = new Rect( 133.5f, MyConst.SCREEN_HEIGHT - boxHeight - 95 - 30, boxWidth, boxHeight);
        raceBox.yMax += (5 * 9.5f ); //to avoid collision of multiple boxes on same X-plane. we need the yMax later.
        AddElement( new GUIMyBoxWithHeading( raceBox, "Race", GUIMyBoxWithHeading.Size.SMALL ) );
        // Restores the bottom so the play, split-screen and medal rects below are measured from
        // the unextended box.
        raceBox.yMax -= (5 * 9.5f );

        // Calls p_onContinue, if set, before queuing the level as RACE and loading the Game scene.
        GUIMyButton.ButtonFunction raceButton = delegate() {

            if( p_onContinue != null ) {
                p_onContinue( LevelLoader.GUIType.RACE );
            }

            LevelLoader.SetLevelToLoad( p_levelName, LevelLoader.GUIType.RACE );
            p_parent.LoadScene( "Game" );
        };

        Rect raceControls = new Rect( raceBox );
        // Gives a 95 square centred on the box's left edge with its bottom 20 above the box
        // bottom. xMin moves left 47.5, yMin comes from yMax, then width and height fix the size.
        raceControls.xMin = raceControls.xMin - 47.5f;
        raceControls.yMin = raceControls.yMax - 95 - 20;
        raceControls.width = 95;
        raceControls.height = 95;

        // In multiplayer-only mode no play button is added, and the whole-box invisible button
        // opens the split-screen popup instead.
        if( !s_isNextPreviewMultiplayerOnly ){
            AddElement( new GUIMyButton( raceControls, string.Empty, raceButton, true, "v3_btn_play" ) );
        }
        else {
            raceButton = playSingleRace;
        }
        AddElement( new GUIMyButton( raceBox, string.Empty, raceButton, true, "v3_invisible" ) );

        Rect trickBox = new Rect( raceBox );
        // Mirrors the race box about the screen's vertical centre: with width 1280, xMin 133.5 and
        // box width 227.84, x becomes 918.66.
        trickBox.x = MyConst.SCREEN_WIDTH - trickBox.xMin - trickBox.width;
        trickBox.yMax += (5 * 9.5f ); //to avoid collision of multiple boxes on same X-plane. we need the yMax later.
        AddElement( new GUIMyBoxWithHeading( trickBox, "Trick", GUIMyBoxWithHeading.Size.SMALL ) );
        trickBox.yMax -= (5 * 9.5f );

        GUIMyButton.ButtonFunction trickButton = delegate() {

            if( p_onContinue != null ) {
                p_onContinue( LevelLoader.GUIType.TRICK );
            }

            LevelLoader.SetLevelToLoad( p_levelName, LevelLoader.GUIType.TRICK );
            p_parent.LoadScene( "Game");
        };

        Rect trickControls = new Rect( trickBox );
        // The same 95 square, this time centred on the trick box's right edge.
        trickControls.xMin = trickControls.xMax - 47.5f;
        trickControls.yMin = trickControls.yMax - 95 - 20;
        trickControls.width = 95;
        trickControls.height = 95;

        if( !s_isNextPreviewMultiplayerOnly ){
            AddElement( new GUIMyButton( trickControls, string.Empty, trickButton, true, "v3_btn_play" ) );
        }
        else {
            trickButton = playSingleTrick;
        }
        AddElement( new GUIMyButton( trickBox, string.Empty, trickButton, true, "v3_invisible" ) );


        //back button
        Rect back = new Rect( 10, MyConst.SCREEN_HEIGHT - 95 - 10, 95, 95 );
        // Close here is the override above, so leaving also stops the preview.
        AddElement( new GUIMyButton( back, string.Empty, Close, true, "v3_btn_close" ) );

        //split screen modes
        Rect splitScreenModeRace = new Rect( raceBox );
        splitScreenModeRace.width = 95;
        splitScreenModeRace.height = 95;
        // A 95 square centred under each box, its top on the box's bottom edge since the centre is
        // yMax + 47.5.
        splitScreenModeRace.center = new Vector2( raceBox.center.x, raceBox.yMax + 47.5f );
        AddElement( new GUIMyButton( splitScreenModeRace, string.Empty, playSingleRace, true, "v3_btn_play_split_screen" ) );

        Rect splitScreenModeTrick = new Rect( splitScreenModeRace );
        // Copies the race rect and moves only its centre x to the trick box, keeping both buttons
        // at one height.
        splitScreenModeTrick.center = new Vector2( trickBox.center.x, splitScreenModeTrick.center.y );
        AddElement( new GUIMyButton( splitScreenModeTrick, string.Empty, playSingleTrick, true, "v3_btn_play_split_screen" ) );

        //add text that explains medals and stars
        int trickMedal = DB.GetInt(DBVars.Medals( DatabaseHelper.GetHighscoreTableName( p_levelName, LevelLoader.GUIType.TRICK ) ) );
        int raceMedal = DB.GetInt(DBVars.Medals( DatabaseHelper.GetHighscoreTableName( p_levelName, LevelLoader.GUIType.RACE ) ) );
        // A zero-height strip across both boxes at the play buttons' centre height, from which
        // GetAchievementRects places the six icons.
        Rect area = new Rect(raceBox.xMin, trickControls.center.y, trickBox.xMax - raceBox.xMin, 0);
        Rect bronzeTrick, silverTrick, goldTrick, bronzeRace, silverRace, goldRace;
        GUIMyLevelButton.GetAchievementRects(area, 1, out bronzeTrick, out silverTrick, out goldTrick, out bronzeRace, out silverRace, out goldRace);
        // An icon is gold when the stored medal count passes its tier: gold needs more than 2,
        // silver more than 1, bronze more than 0.
        AddElement( new GUIMyIcon( goldTrick, ( trickMedal > 2 ) ? MyConst.Textures.STAR_GOLD : MyConst.Textures.STAR_GREY ) );
        AddElement( new GUIMyIcon( silverTrick, ( trickMedal > 1 ) ? MyConst.Textures.STAR_GOLD : MyConst.Textures.STAR_GREY ) );
        AddElement( new GUIMyIcon( bronzeTrick, ( trickMedal > 0 ) ? MyConst.Textures.STAR_GOLD : MyConst.Textures.STAR_GREY ) );
        AddElement( new GUIMyIcon( goldRace, ( raceMedal > 2 ) ? MyConst.Textures.CLOCK_GOLD : MyConst.Textures.CLOCK_GREY ) );
        AddElement( new GUIMyIcon( silverRace, ( raceMedal > 1 ) ? MyConst.Textures.CLOCK_GOLD : MyConst.Textures.CLOCK_GREY ) );
        AddElement( new GUIMyIcon( bronzeRace, ( raceMedal > 0 ) ? MyConst.Textures.CLOCK_GOLD : MyConst.Textures.CLOCK_GREY ) );

        // Score and time labels are placed beside these same icon rects once the level meta is
        // loaded.
        LoadAchievementsText(p_levelName, p_isBuiltIn, trickBox, raceBox, bronzeTrick, silverTrick, goldTrick, bronzeRace, silverRace, goldRace);
    }

    private void ShowVersionMismatchUI() {

        // The popup's button also closes this preview, which restores the camera and hides the TV
        // preview.
        GUIWindowPopupCircleButtons popup = UtilityGUI.ShowErrorPopupBig( this, "Version Error", "Please update game to play this level..." );
        popup.AddOnButtonFunction( UtilityGUI.GetInfoAndErrorButtonType(), delegate() {
            Close();
        } );
    }

    private void LoadAchievementsText(string p_levelName, bool p_isBuiltIn, Rect p_trickBoxRect, Rect p_raceBoxRect, Rect p_bronzeTrick, Rect p_silverTrick, Rect p_goldTrick, Rect p_bronzeRace, Rect p_silverRace, Rect p_goldRace ) {
        UtilityLevelSerialization.LoadLevelMetaOnly( p_levelName, p_isBuiltIn, true, false, (p_meta)=>{
            // With null meta nothing is added, leaving the icons without score labels.
            if( p_meta != null ) {
                int version, raceAchievment, trickAchievment;
                UtilityLevelSerialization.ParseLevelDataMetaValues( p_meta, out version, out raceAchievment, out trickAchievment );

                // Trick
                Rect bronzeRectTrickText = new Rect( p_trickBoxRect.xMin, p_bronzeTrick.yMin + 2, p_bronzeTrick.xMin - p_trickBoxRect.xMin, p_bronzeTrick.height );
                AddElement( new GUIMyText( bronzeRectTrickText, "<size=23>" + GUILevelAchievements.GetBronzeScore( trickAchievment ) + "</size>", "v3_label_middle_right" ) );

                Rect silverRectTrickText = new Rect( p_trickBoxRect.xMin, p_silverTrick.yMin + 2, p_silverTrick.xMin - p_trickBoxRect.xMin, p_silverTrick.height );
                AddElement( new GUIMyText( silverRectTrickText, "<size=25>" + GUILevelAchievements.GetSilverScore( trickAchievment ) + "</size>", "v3_label_middle_right" ) );

                Rect goldRectTrickText = new Rect( p_trickBoxRect.xMin, p_goldTrick.yMin + 2, p_goldTrick.xMin - p_trickBoxRect.xMin, p_goldTrick.height );
                // Gold shows the stored trick value itself, while bronze and silver are derived
                // from it; sizes 23, 25 and 27 grow with the tier.
                AddElement( new GUIMyText( goldRectTrickText, "<size=27>" + trickAchievment + "</size>", "v3_label_middle_right" ) );

                // Race
                Rect bronzeRectRaceText = new Rect( p_bronzeRace.xMax, p_bronzeRace.yMin + 2, p_raceBoxRect.xMax - p_bronzeRace.xMax, p_bronzeRace.height );
                // Race values are times, passed through FormatTimeString, with bronze and silver
                // derived from the stored gold time.
                AddElement( new GUIMyText( bronzeRectRaceText, "<size=23>" + UtilityGUI.FormatTimeString( GUILevelAchievements.GetBronzeTime( raceAchievment ) ) + "</size>", "v3_label_middle_left" ) );

                Rect silverRectRaceText = new Rect( p_silverRace.xMax, p_silverRace.yMin + 2, p_raceBoxRect.xMax - p_silverRace.xMax, p_silverRace.height );
                AddElement( new GUIMyText( silverRectRaceText, "<size=25>" + UtilityGUI.FormatTimeString( GUILevelAchievements.GetSilverTime( raceAchievment ) ) + "</size>", "v3_label_middle_left" ) );

                Rect goldRectRaceText = new Rect( p_goldRace.xMax, p_goldRace.yMin + 2, p_raceBoxRect.xMax - p_goldRace.xMax, p_goldRace.height );
                AddElement( new GUIMyText( goldRectRaceText, "<size=27>" + UtilityGUI.FormatTimeString( raceAchievment ) + "</size>", "v3_label_middle_left" ) );
            }
        } );
    }
}
