/*
 * Builds and attaches the menu popups for character unlocks, text input, loading, info, errors and
 * the friends list by composing GUIMy widgets into a container and handing a
 * GUIWindowPopupCircleButtons or loading popup to the window's SetPopup. Each popup is laid out
 * relative to MyConst.MF_POPUP_BIG_RECT with fixed pixel insets. Unlock notices are tracked
 * through DB flags, so each character's popup appears once. The rest are stateless helpers for
 * mouse hit-testing, button column placement, string sanitising, transient on-screen messages, and
 * formatting of ranks, grouped numbers and times.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class UtilityGUI
{
    /// <summary>
    /// Default cap applied by the one-argument CleanUpString.
    /// </summary>
    private const int MAX_LENGTH = 75;

    private static System.Collections.Generic.Dictionary<string, int> iq;

    /// <summary>
    /// Shows at most one unlock popup per call, checking characters in a fixed order (Golem,
    /// Monkey, SchoolGirl, UChar, Werewolf); the notified flag is stored before the popup is built,
    /// so a character is announced only once, and calling again shows the next pending one. Returns
    /// null when nothing is pending.
    /// </summary>
    public static GUIMyWindowPopupBase CheckForCharacterUnlocksAndShowPopup(GUIBase p_parent, GUIMyWindowBase p_window)
    {
        if (DatabaseHelper.IsGolemUnlockedLocal && !DB.GetBool(DBVars.IsGolemUnlockNotified))
        {
            DB.SetBool(DBVars.IsGolemUnlockNotified, true);
            return UtilityGUI.ShowCharacterUnlockedPopup(p_parent, p_window, MyConst.Textures.GOLEM, 1);
        }
        if (DatabaseHelper.IsMonkeyUnlockedLocal && !DB.GetBool(DBVars.IsMonkeyUnlockNotified))
        {
            DB.SetBool(DBVars.IsMonkeyUnlockNotified, true);
            return UtilityGUI.ShowCharacterUnlockedPopup(p_parent, p_window, MyConst.Textures.MONKEY, 5);
        }
        if (DatabaseHelper.IsSchoolGirlUnlockedLocal && !DB.GetBool(DBVars.IsSchoolGirlUnlockNotified))
        {
            DB.SetBool(DBVars.IsSchoolGirlUnlockNotified, true);
            return UtilityGUI.ShowCharacterUnlockedPopup(p_parent, p_window, MyConst.Textures.SCHOOL_GIRL, 2);
        }
        if (DatabaseHelper.IsUCharUnlockedLocal && !DB.GetBool(DBVars.IsUCharUnlockNotified))
        {
            DB.SetBool(DBVars.IsUCharUnlockNotified, true);
            return UtilityGUI.ShowCharacterUnlockedPopup(p_parent, p_window, MyConst.Textures.U_CHAR, 3);
        }
        if (DatabaseHelper.IsWerewolfUnlockedLocal && !DB.GetBool(DBVars.IsWerewolfUnlockNotified))
        {
            DB.SetBool(DBVars.IsWerewolfUnlockNotified, true);
            return UtilityGUI.ShowCharacterUnlockedPopup(p_parent, p_window, MyConst.Textures.WEREWOLF, 4);
        }
        return null;
    }

    /// <summary>
    /// Accepting makes p_characterID the chosen character for the single player and all four player
    /// slots (A to D); closing changes nothing in DB.
    /// </summary>
    public static GUIMyWindowPopupBase ShowCharacterUnlockedPopup(GUIBase p_parent, GUIMyWindowBase p_window, Texture2D p_characterImage, int p_characterID)
    {
        GUIMyContainer container = new GUIMyContainer();
        Rect rect = MyConst.MF_POPUP_BIG_RECT;
        // The whole popup is shifted up 38 here, and its bottom is pushed back down 38 further on,
        // so the final popup is 38 taller than the standard big rect with the extra space at the
        // top.
        rect.y -= 38f;
        Rect r = new Rect(rect);
        r.yMin += 49f;
        r.yMax -= 57.5f;
        // Makes the icon a square whose side is the vertical space left after the 49 top and 57.5
        // bottom insets, then re-centres it horizontally on the popup.
        r.width = r.height;
        r.center = new Vector2(rect.center.x, r.center.y);
        container.Add(new GUIMyIcon(r, p_characterImage));
        // Grows the icon rect by 8 on every side so the overlay box frames the image.
        r.xMin -= 8f;
        r.yMin -= 8f;
        r.xMax += 8f;
        r.yMax += 8f;
        container.Add(new GUIMyBox(r, string.Empty, "v3_image_overlay"));
        rect.yMax += 38f;
        Rect r2 = new Rect(rect);
        // Caption row starts 15 below the overlay frame and is 38 high.
        r2.yMin = r.yMax + 15f;
        r2.height = 38f;
        container.Add(new GUIMyText(r2, "<color=#cf3c00ff> close     select</color>", "label"));
        GUIWindowPopupCircleButtons popup = new GUIWindowPopupCircleButtons(p_parent, rect, "Character Unlocked!", container, new GUIWindowPopupCircleButtons.ButtonType[]
        {
            GUIWindowPopupCircleButtons.ButtonType.CLOSE,
            GUIWindowPopupCircleButtons.ButtonType.ACCEPT
        });
        // The ACCEPT handler rebuilds the PLAY window only when a main menu instance exists, so
        // the new choice is shown there.
        popup.AddOnButtonFunction(GUIWindowPopupCircleButtons.ButtonType.ACCEPT, delegate
        {
            DB.SetInt(DBVars.CharacterID(EPlayers.SINGLE), p_characterID);
            DB.SetInt(DBVars.CharacterID(EPlayers.A), p_characterID);
            DB.SetInt(DBVars.CharacterID(EPlayers.B), p_characterID);
            DB.SetInt(DBVars.CharacterID(EPlayers.C), p_characterID);
            DB.SetInt(DBVars.CharacterID(EPlayers.D), p_characterID);
            if (GUIMainMenu.Instance != null)
            {
                GUIMainMenu.Instance.RebuildWindow(GUIWindowType.PLAY);
            }
        });
        popup.SetCloseWithContinueButtonFunction(GUIWindowPopupCircleButtons.ButtonType.ACCEPT);
        popup.SetCloseWithRestartButtonFunction(GUIWindowPopupCircleButtons.ButtonType.CLOSE);
        p_window.SetPopup(popup);
        return popup;
    }

    /// <summary>
    /// A loading popup covers the window while the friends request runs; the callback closes it
    /// before building the friends popup from the raw server answer.
    /// </summary>
    public static void ShowFriendsPopup(GUIBase parent, GUIMyWindowBase window, string tableName, bool isNewRecord, int score)
    {
        GUIMyWindowPopupBase waitPopup = ShowLoadingPopup(parent, window);
        WebDatabase.GetFriends(parent, delegate(string serverAnswer)
        {
            waitPopup.Close();
            new GUIWindowFriendsPopup(parent, window, serverAnswer, tableName, isNewRecord, score);
        });
    }

    /// <summary>
    /// The out parameter hands the created input box to the caller, who reads its content when a
    /// button is pressed.
    /// </summary>
    public static GUIWindowPopupCircleButtons ShowInputPopup(GUIBase parent, GUIMyWindowBase parentWindow, string inputLabel, string headText, string bottomText, GUIWindowPopupCircleButtons.ButtonType[] buttons, out GUIMyInputBox inputBox)
    {
        GUIMyContainer container = new GUIMyContainer();
        Rect r = new Rect(MyConst.MF_POPUP_BIG_RECT);
        // Input row sits below the 49-unit heading, is 60 high and is inset 10 on both sides.
        r.yMin += 49f;
        r.height = 60f;
        r.x += 10f;
        r.width -= 20f;
        inputBox = new GUIMyInputBox(r, inputLabel, "v3_input_box_label");
        container.Add(inputBox);
        Rect r2 = new Rect(r);
        r2.y = r2.yMax;
        // The bottom text fills the space from the input row down to 47.5 above the popup's bottom
        // edge.
        r2.yMax = MyConst.MF_POPUP_BIG_RECT.yMax - 47.5f;
        container.Add(new GUIMyText(r2, bottomText, "label"));
        GUIWindowPopupCircleButtons popup = new GUIWindowPopupCircleButtons(parent, MyConst.MF_POPUP_BIG_RECT, headText, container, buttons, GUIMyBoxWithHeading.Size.BIG);
        parentWindow.SetPopup(popup);
        return popup;
    }

    public static GUIWindowPopupLoading ShowLoadingPopup(GUIMyISoundHandler sound, GUIMyWindowBase parentWindow)
    {
        GUIWindowPopupLoading loadingPopup = new GUIWindowPopupLoading(sound);
        parentWindow.SetPopup(loadingPopup);
        return loadingPopup;
    }

    public static GUIWindowPopupCircleButtons ShowInfoPopupBig(GUIMyWindowBase p_parentWindow, string p_head, string p_text)
    {
        GUIMyText content = new GUIMyText(MyConst.MF_POPUP_BIG_RECT, p_text, "v3_popup_text_big");
        GUIWindowPopupCircleButtons popup = new GUIWindowPopupCircleButtons(p_parentWindow.SoundHandler, MyConst.MF_POPUP_BIG_RECT, p_head, content, new GUIWindowPopupCircleButtons.ButtonType[]
        {
            GetInfoAndErrorButtonType()
        });
        p_parentWindow.SetPopup(popup);
        return popup;
    }

    public static GUIWindowPopupCircleButtons ShowErrorPopupBig(GUIMyWindowBase p_parentWindow, string p_head, string p_text)
    {
        // The heading is wrapped in a rich-text colour tag; the body uses a separate failure
        // style.
        p_head = "<color=#d03c01ff>" + p_head + "</color>";
        GUIMyText content = new GUIMyText(MyConst.MF_POPUP_BIG_RECT, p_text, "v3_popup_text_big_fail");
        GUIWindowPopupCircleButtons popup = new GUIWindowPopupCircleButtons(p_parentWindow.SoundHandler, MyConst.MF_POPUP_BIG_RECT, p_head, content, new GUIWindowPopupCircleButtons.ButtonType[]
        {
            GetInfoAndErrorButtonType()
        });
        p_parentWindow.SetPopup(popup);
        return popup;
    }

    /// <summary>
    /// Info and error popups both offer this single button.
    /// </summary>
    public static GUIWindowPopupCircleButtons.ButtonType GetInfoAndErrorButtonType()
    {
        return GUIWindowPopupCircleButtons.ButtonType.ACCEPT;
    }

    public static bool IsMouseOverRect(Rect pRect)
    {
        // Input.mousePosition has its origin at the bottom left, while GUI rects use the top left,
        // so y is flipped before the inverse GUI matrix maps screen pixels back into the layout
        // space the rects are defined in.
        Vector3 mousePos = Input.mousePosition;
        mousePos.y = Screen.height - mousePos.y;
        mousePos = MyConst.GUI_MATRIX_INV.MultiplyPoint3x4(mousePos);
        return pRect.Contains(mousePos);
    }

    /// <summary>
    /// Each edge is interpolated separately; Mathf.Lerp clamps p_fade to 0..1, so the result never
    /// passes either end rect.
    /// </summary>
    public static Rect LerpRect(Rect p_start, Rect p_end, float p_fade)
    {
        return new Rect
        {
            xMin = Mathf.Lerp(p_start.xMin, p_end.xMin, p_fade),
            yMin = Mathf.Lerp(p_start.yMin, p_end.yMin, p_fade),
            xMax = Mathf.Lerp(p_start.xMax, p_end.xMax, p_fade),
            yMax = Mathf.Lerp(p_start.yMax, p_end.yMax, p_fade)
        };
    }

    /// <summary>
    /// Left edge of a 190-wide button column ending 20 from the right of the layout width.
    /// </summary>
    public static float ButtonLeft => MyConst.SCREEN_WIDTH - 190 - 20;

    public static Rect GetButtonRect(int buttonIndex)
    {
        return GetButtonRect(buttonIndex, ButtonLeft);
    }

    public static Rect GetButtonRect(int buttonIndex, float left)
    {
        return GetButtonRect(buttonIndex, left, 10f);
    }

    /// <summary>
    /// Buttons are 60 high on a 65 step, leaving a 5 gap; index 2 with the default top of 10 gives
    /// y = 140.
    /// </summary>
    public static Rect GetButtonRect(int buttonIndex, float left, float top)
    {
        return new Rect(left, top + buttonIndex * 65f, 190f, 60f);
    }

    public static string CleanUpString(string str)
    {
        return CleanUpString(str, MAX_LENGTH);
    }

    public static string CleanUpString(string str, int max_length)
    {
        // Removes every character that is not a word character or one of . @ _ * + $ < > - and
        // space (for example "a#b!c" becomes "abc"), then truncates to max_length; the length
        // check lets shorter strings through unchanged.
        string cleaned = Regex.Replace(str, "[^\\w\\.@_*+$<>\\- ]", string.Empty);
        return cleaned.Substring(0, Mathf.Min(max_length, cleaned.Length));
    }

    public static GUIMessage ShowMessage(string p_text)
    {
        // Each call creates a new GameObject carrying the message component; the text is assigned
        // after AddComponent.
        GUIMessage message = new GameObject("MsgGO").AddComponent<GUIMessage>();
        message.mText = p_text;
        return message;
    }

    public static GUIMessage ShowErrorMessage(string p_error)
    {
        // Also logs the text to the Unity console as an error before showing it in the error
        // style.
        Debug.LogError("ShowErrorMessage: " + p_error);
        GUIMessage message = ShowMessage(p_error);
        message.mStyle = "v3_error_message_box";
        return message;
    }

    public static string FormatRank(string playerRank)
    {
        // Input is zero-based: "0" becomes "1st", "1" becomes "2nd", "4" becomes "5th"; a
        // non-numeric string makes int.Parse throw.
        playerRank = (int.Parse(playerRank) + 1).ToString();
        // the last digit picks the suffix ("21st", "102nd"), but 11 to 13 of each hundred take "th"
        switch (playerRank.Length > 1 && playerRank[playerRank.Length - 2] == '1' ? "th" : playerRank.Substring(playerRank.Length - 1))
        {
            case "1":
                playerRank += "st";
                break;
            case "2":
                playerRank += "nd";
                break;
            case "3":
                playerRank += "rd";
                break;
            default:
                playerRank += "th";
                break;
        }
        return playerRank;
    }

    public static string FormatBigNumber(int p_number)
    {
        // A dot is used as the thousands separator with no decimals, so 1234567 becomes
        // "1.234.567".
        System.Globalization.NumberFormatInfo numberFormatInfo = new System.Globalization.CultureInfo("en-US").NumberFormat;
        numberFormatInfo.NumberGroupSeparator = ".";
        numberFormatInfo.NumberDecimalDigits = 0;
        return p_number.ToString("N", numberFormatInfo);
    }

    public static string FormatTimeString(float pTime)
    {
        return FormatTimeString(pTime, pIsMillisIncluded: false);
    }

    public static string FormatTimeString(float pTime, bool pIsMillisIncluded)
    {
        // Minutes are not capped at two digits; the seconds come from the integer part modulo 60,
        // e.g. 125.5 gives "02:05".
        int minutes = (int)(pTime / 60f);
        int seconds = (int)pTime % 60;
        string minutesText = minutes.ToString();
        if (minutesText.Length == 1)
        {
            minutesText = "0" + minutesText;
        }
        string secondsText = seconds.ToString();
        if (secondsText.Length == 1)
        {
            secondsText = "0" + secondsText;
        }
        if (pIsMillisIncluded)
        {
            // Hundredths are the fractional remainder times 100, truncated: 125.5 gives 50 and the
            // result "02:05:50".
            int hundredths = (int)((pTime - minutes * 60f - seconds) * 100f);
            string hundredthsText = hundredths.ToString();
            if (hundredthsText.Length == 1)
            {
                hundredthsText = "0" + hundredthsText;
            }
            return minutesText + ":" + secondsText + ":" + hundredthsText;
        }
        return minutesText + ":" + secondsText;
    }

    public static string FormatTimeStringPrecise(float p_score)
    {
        // The score is taken as milliseconds and shown as seconds with three decimals and a comma,
        // so 12345 becomes "12,345".
        return (p_score / 1000f).ToString("0.000").Replace(".", ",");
    }
}
