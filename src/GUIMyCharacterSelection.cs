/*
 * Lets the player step through six characters with the base class's arrow buttons and, for a
 * locked one, shows their XP against the XP it needs. Each index change goes through
 * UpdateSelectedButtons, which maps the index to a character ID, writes it to
 * GUIMainMenuPlayerCharacterRenderer.s_characterID and then rebuilds the unlock text from that ID.
 * Moving onto an unlocked character stores it in DB as the single-player character; a locked one
 * is shown but not stored.
 */
using UnityEngine;
using System;


public class GUIMyCharacterSelection : GUIMySelectionBase
{
    private GUIMyBox m_overlay;
    private GUIMyText m_unlockText;
    private GUIMyButton m_unlockBtn;



    public GUIMyCharacterSelection( GUIMyISoundHandler p_sound, GUIMyWindowBase p_parentWindow )
    {
        // The overlay box covers the character image rect and also serves as SelectionRect, so it
        // must exist before InitSelectedButtons places the arrows on its edges.
        Rect rect = new Rect( MyConst.Rects.CHARACTER_IMAGE_RECT );

        this.m_overlay = new GUIMyBox( rect, string.Empty, "v3_image_overlay" );

        // Text strip 36 units tall, starting 5 below the overlay's top.
        Rect rectForTexts = new Rect( rect );
        rectForTexts.yMin += 5.0f;
        rectForTexts.height = 36.0f;

        this.m_unlockText = new GUIMyText( rectForTexts, string.Empty, "label" );

        // The 95×95 unlock button is centred horizontally and straddles the overlay's bottom edge,
        // half above and half below it.
        Rect rectForUnlockButton = new Rect( rect );
        rectForUnlockButton.width = 95.0f;
        rectForUnlockButton.height = 95.0f;
        rectForUnlockButton.x = rect.center.x - rectForUnlockButton.width * 0.5f;
        rectForUnlockButton.y = rect.yMax - rectForUnlockButton.height * 0.5f;

        this.m_unlockBtn = new GUIMyButton( rectForUnlockButton, string.Empty, null, true, "v3_btn_buy" );

        // Starts on the stored character by searching the index-to-ID table for the stored ID.
        m_selectedIndex = Array.IndexOf( DatabaseHelper.SELECTED_INDEX_TO_CHARACTER_ID, DB.GetInt( DBVars.CharacterIDSinglePlayer ) );

        InitSelectedButtons();

        // Set before the first refresh because SetUnlockTextAndHandleUnlockBtnState reads this ID
        // rather than the index.
        GUIMainMenuPlayerCharacterRenderer.s_characterID = DatabaseHelper.SELECTED_INDEX_TO_CHARACTER_ID[m_selectedIndex];
		GUIMainMenuPlayerCharacterRenderer.s_isDrawing = true;

        SetUnlockTextAndHandleUnlockBtnState();
        UpdateSelectedButtons();
    }



    /// <summary>
    /// Six characters, indices 0 to 5.
    /// </summary>
    protected override int MaxIndex
    {
        get { return 5; }
    }


    protected override Rect SelectionRect
    {
        get { return this.m_overlay.rect; }
    }


	public override void Draw( GUIMyISoundHandler pSound )
    {
        this.m_overlay.Draw( pSound );
        this.m_unlockText.Draw( pSound );

        if( this.m_unlockBtn.isActive )
        {
            this.m_unlockBtn.Draw( pSound );
        }

		base.Draw( pSound );
	}


    /// <summary>
    /// The base call refreshes the arrows; the renderer ID must be set before the unlock text is
    /// rebuilt, since that method reads it.
    /// </summary>
    protected override void UpdateSelectedButtons()
    {
        base.UpdateSelectedButtons();

        GUIMainMenuPlayerCharacterRenderer.s_characterID = DatabaseHelper.SELECTED_INDEX_TO_CHARACTER_ID[m_selectedIndex];
        SetUnlockTextAndHandleUnlockBtnState();

        return;
    }


    /// <summary>
    /// Keyed on character IDs, not selection indices. It resets to empty text and a shown button
    /// with no function; each case then hides the button for an unlocked character or writes XP
    /// progress for a locked one. ID 0 has no unlock condition.
    /// </summary>
    private void SetUnlockTextAndHandleUnlockBtnState()
    {
        m_unlockText.text = string.Empty;
        m_unlockBtn.isActive = true;
        m_unlockBtn.function = null;

        int characterID = GUIMainMenuPlayerCharacterRenderer.s_characterID;

        switch( characterID )
        {
            case 0:
            {
                m_unlockBtn.isActive = false;
                break;
            }

            case 1:
            {
                if( DatabaseHelper.IsGolemUnlocked )
                {
                    m_unlockBtn.isActive = false;
                }
                else
                {
                    m_unlockText.text = this.GetText( DatabaseHelper.GetXPSum(), DatabaseHelper.GetNeededXPForGolem() );
                }
                break;
            }

            case 2:
            {
                if( DatabaseHelper.IsSchoolGirlUnlocked )
                {
                    m_unlockBtn.isActive = false;
                }
                else
                {
                    m_unlockText.text = this.GetText( DatabaseHelper.GetXPSum(), DatabaseHelper.GetNeededXPForSchoolGirl() );
                }
                break;
            }

            case 3:
            {
                if( DatabaseHelper.IsUCharUnlocked )
                {
                    m_unlockBtn.isActive = false;
                }
                else
                {
                    m_unlockText.text = this.GetText( DatabaseHelper.GetXPSum(), DatabaseHelper.GetNeededXPForUChar() );
                }
                break;
            }

            case 4:
            {
                if( DatabaseHelper.IsWerewolfUnlocked )
                {
                    m_unlockBtn.isActive = false;
                }
                else
                {
                    m_unlockText.text = this.GetText( DatabaseHelper.GetXPSum(), DatabaseHelper.GetNeededXPForWerewolf() );
                }
                break;
            }

            case 5:
            {
                if( DatabaseHelper.IsMonkeyUnlocked )
                {
                    m_unlockBtn.isActive = false;
                }
                else
                {
                    m_unlockText.text = this.GetText( DatabaseHelper.GetXPSum(), DatabaseHelper.GetNeededXPForMonkey() );
                }
                break;
            }
        }

        // handle currently selected character
        if( characterID == DB.GetInt( DBVars.CharacterIDSinglePlayer ) )
        {
            m_unlockBtn.isActive = false;
        }
        else if( !m_unlockBtn.isActive )
        {
            // A hidden button here means the character is unlocked, so browsing onto it makes it
            // the stored choice: stored ID 0, step to ID 2 with IsSchoolGirlUnlocked true, and DB
            // gets 2; a locked ID 2 leaves 0 stored. This must read isActive before the line below
            // clears it.
            DB.SetInt( DBVars.CharacterIDSinglePlayer, DatabaseHelper.SELECTED_INDEX_TO_CHARACTER_ID[m_selectedIndex] );
        }
        
        // no store available, characters are unlocked by xp only
        m_unlockBtn.isActive = false;
    }


    /// <summary>
    /// Unity rich text at size 19, with the needed XP and the " XP" label in a separate colour.
    /// </summary>
    private string GetText( int p_xp, int p_neededXp )
    {
        return "<size=19>" + UtilityGUI.FormatBigNumber( p_xp ) + "/<color=#d03c01ff>" + UtilityGUI.FormatBigNumber( p_neededXp ) + " XP</color></size>";
    }
}
