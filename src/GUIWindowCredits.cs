/*
 * Lays out the credits page in the constructor: a large headed box with the credit list and a
 * thanks text over its lower part. It also adds a large label in the box's top-left corner, a
 * button that opens a web page, and a home button back to the main menu. Every rect derives from
 * one credits rect below the ad clearance or from MyConst.Rects.BACK_BUTTON, so changing those
 * shifts the page.
 */
using UnityEngine;

public class GUIWindowCredits : GUIMyWindowBase {
    public GUIWindowCredits( GUIBase parent ) : base( parent ) {
        // Spans the screen width less 20 on each side, from the ad clearance down to 57.5 above
        // the bottom edge.
        Rect credits = new Rect( 20, MyConst.AD_CLEARANCE_TOP, MyConst.SCREEN_WIDTH - 40 , MyConst.SCREEN_HEIGHT - ( 47.5f ) - 10 - MyConst.AD_CLEARANCE_TOP );

        // Size.BIG picks the large box style; the body sets font sizes with Unity rich-text size
        // tags.
        AddElement( new GUIMyBoxWithHeading( credits, 
                                             "Credits", 
                                             "\n<size=22>music by</size>" +
                                             "\nAlex Moore\n" +
                                             "\n<size=15>" +
                                             "Chris Walker (music-studio.example)\n" +
                                             "Jordan Blake (Steam Greenlight Community Management)\n" +
                                             "Creative Commons:\n" +
                                             "Replay icon by Icomoon from Flaticon\n" +
                                             "Ta Da sound recorded by Robin Hale (SoundBible.com)\n" +
                                             "Unity Asset Store: " +
                                             "Unity Technologies, " +
                                             "VIS Games, " +
                                             "Justwo, " +
                                             "modeler3d, " +
                                             "Casey Grant, " +
                                             "PROTOFACTOR, " +
                                             "texturist, " +
                                             "Carcara Studio, " +
                                             "Guavaman Enterprises" +
                                             "</size>" +
                                             "\n\n\n\n\n\n\n\n\n\n", 
                                             GUIMyBoxWithHeading.Size.BIG ) );


        Rect thanks = new Rect( credits );
        // Shifting y moves the whole rect to start 55% down the box, for example a 600-high box at
        // y 100 gives a top of 430. Setting yMax afterwards pins the bottom to the back button's
        // top.
        thanks.y += thanks.height * 0.55f;
        thanks.yMax =  MyConst.Rects.BACK_BUTTON.yMin;
        AddElement( new GUIMyText( thanks, 
                                         "GREAT THANKS TO EVERYONE WHO HAS HELPED TO CREATE 'ALROTIA THE GAME' and 'MAD ALROTIAING':\n" +
                                         "Taylor Reed, " +
                                         "Morgan Fox, " +
                                         "Drew Parker, " +
                                         "Jamie Stone, " +
                                         "Riley Brooks, " +
                                         "Quinn Hayes\n" +
                                         "      freesound.org: sfxuser1,sfxuser2,sfxuser3,sfxuser4,sfxuser5,sfxuser6,sfxuser7,sfxuser8,sfxuser9,sfxuser10,\n" +
                                         "sfxuser11,sfxuser12,sfxuser13,sfxuser14,sfxuser15,sfxuser16,sfxuser17,sfxuser18.\n" +
                                         "www.grungetextures.com\n" +
                                         "Avery Cole, " +
                                         "Skyler Dunn, " +
                                         "Easy Roads 3D", 
                                         "v3_credits_small" ) );

        //credits logo
        Rect creditRect = new Rect( credits );
        // Setting xMin narrows the rect by 20 before scaling, so width becomes 30% of (box width −
        // 20): a 900-wide box gives 264. The top stays, anchoring the label top-left.
        creditRect.xMin = credits.xMin + 20;
        creditRect.width = creditRect.width * 0.3f;
        creditRect.height = creditRect.height * 0.3f;
        AddElement( new GUIMyText( creditRect, "<size=32>GAME BY</size>\n<size=50>Sam Porter</size>","v3_label_middle_left" ) );

        //logos
        Rect logos = new Rect( MyConst.Rects.BACK_BUTTON );
        // Widens to 2.25 back-button widths (a 95-wide button gives 213.75) and centres the rect
        // horizontally.
        logos.width = logos.width * 2.25f;
        logos.x = ( MyConst.SCREEN_WIDTH - logos.width ) / 2;
        // yMax is set 10 above the back button's top before yMin is lowered by 60, leaving a
        // 50-high band just above the button; doing these in the other order would give a
        // different height.
        logos.yMax = logos.yMin - 10;
        logos.yMin -= 60;
        AddElement( new GUIMyButton( logos, "Mad Snowboarding Webpage", () => {
            Application.OpenURL( "http://www.snowgame.example/index.php/mad-snowboarding" );
        }, true, "v3_btn_highlighted_small_text" ) );


        //back button
        Rect backButtonRect = new Rect( credits.xMin + 20, MyConst.SCREEN_HEIGHT - 95 - 10, 95, 95 );
        // Left edge is aligned 20 inside the credits box, with the same 95 square and 10 bottom
        // margin as other screens.
        AddElement( new GUIMyButton( backButtonRect, string.Empty, delegate() {
            GUIMainMenu.Instance.SetNextWindow( GUIWindowType.MAIN );
        }, true, "v3_btn_home" ) );
    }

    /// <summary>
    /// Adds a clickable logo: an icon the texture's own size at upLeft, plus an invisible button on
    /// the same rect that opens URL.
    /// </summary>
    void addSponsor( Texture2D sponsorTex, string URL, Vector2 upLeft ) {

        Rect logoPosition = new Rect( upLeft.x, upLeft.y, sponsorTex.width, sponsorTex.height );

        AddElement( new GUIMyIcon( logoPosition, sponsorTex, 0f ) );

        AddElement( new GUIMyButton( logoPosition, string.Empty, delegate() {
            Application.OpenURL( URL );
        }, true, "v3_invisible" ) );
    }
}
