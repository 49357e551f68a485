/*
 * Drives the player-account screen. With no stored account name it builds two overlapping panels
 * and toggles them by flipping their isDrawn flags: one registers a typed name with a randomly
 * generated eight-character secret, the other logs in with an existing name and secret. Otherwise
 * it shows the stored name, the secret and the online state. Registration asks the server whether
 * the name is free and then creates the account, while login loads the account data and checks a
 * hash prefix on the reply. Both paths store the credentials and end in onLoggedIn, which marks
 * the window closed so late server callbacks do nothing.
 */
using System.Security.Cryptography;

using Rewired;

using UnityEngine;


public class GUIWindowLogin : GUIMyWindowBase
{
    /// <summary>
    /// Static, so it outlives window instances; every successful login sets it true in onLoggedIn,
    /// and it can also be written through IsAutoLoginExecuted.
    /// </summary>
    private static bool sIsAutoLoginExecuted = false;

    /// <summary>
    /// One shared cryptographic generator behind GetSecureRandomValue, used to build the generated
    /// secrets.
    /// </summary>
    private static readonly RNGCryptoServiceProvider sSecureRandom = new RNGCryptoServiceProvider();

    private GUIBase m_parent;
    private System.Action m_onClose = null;
    private System.Action m_onLoggedIn = null;

    private GUIMyContainerAdvanced mSetPlayerNameUI = new GUIMyContainerAdvanced();
    private GUIMyContainerAdvanced mLoginUI = new GUIMyContainerAdvanced();
    /// <summary>
    /// True only while the constructor's first Rebuild runs, so RebuildPlayerAccount can skip its
    /// missing-error log before any login has been tried.
    /// </summary>
    private bool mIsConstructor = true;
    /// <summary>
    /// Set when login succeeds; server callbacks that arrive afterwards check it and return without
    /// touching the UI. Nothing here clears it again.
    /// </summary>
    private bool mIsClosed = false;

    private GUIMyInputBox mNameSetPlayerName = null;
    private GUIMyInputBox mNameLogin = null;
    private GUIMyInputBox mPass = null;
    /// <summary>
    /// Last registration or login failure text; the offline account view shows a red help button
    /// with it, and successful answers reset it to empty.
    /// </summary>
    private string mLoginError = string.Empty;


    public GUIWindowLogin(GUIBase p_parent, System.Action p_onClose, System.Action p_onLoggedIn) : base(p_parent)
    {
        m_parent = p_parent;
        m_onClose = p_onClose;
        m_onLoggedIn = p_onLoggedIn;

        // Builds the elements before mIsConstructor is cleared, so this first pass is recognized
        // as construction.
        Rebuild();
        mIsConstructor = false;
    }

    public static bool IsAutoLoginExecuted
    {
        get
        {
            return sIsAutoLoginExecuted;
        }
        set
        {
            sIsAutoLoginExecuted = value;
        }
    }


    /// <summary>
    /// Shared anchor for the name field in every layout: 36% across, half height, 20% of the screen
    /// wide and 60 high; the other panels widen or offset copies of it.
    /// </summary>
    private Rect NameInputRect
    {
        get
        {
            return new Rect(MyConst.SCREEN_WIDTH * 0.36f, MyConst.SCREEN_HEIGHT * 0.5f, MyConst.SCREEN_WIDTH * 0.2f, 60);
        }
    }

    public override void Rebuild()
    {
        base.Rebuild();

        ClearElements();

        // An empty stored account name means there is no account yet, so the register and login
        // panels are built; otherwise the account summary is shown.
        if (string.IsNullOrEmpty(DB.GetString(DBVars.AccountName)))
        {
            RebuildSetPlayerName();
        }
        else
        {
            RebuildPlayerAccount();
        }
    }

    /// <summary>
    /// Validates the input, shows a loading popup and asks the server for the account data; the
    /// reply goes to OnLogInServerAnswer with the Facebook flag false. Invalid input only shows the
    /// empty-field popup and sends nothing.
    /// </summary>
    public void OnLoginBtn(string pName, string pPass, bool p_isShowErrors)
    {
        if (checkValidInput(pName, pPass))
        {
            GUIMyWindowPopupBase waitPopup = UtilityGUI.ShowLoadingPopup(m_parent, this);

            WebDatabase.LoadAccountData((MonoBehaviour)m_parent, pName, pPass, (string pServerAnswer) =>
            {
                OnLogInServerAnswer(waitPopup, pServerAnswer, false, pName, pPass, p_isShowErrors);
            });
        }
    }

    private void RebuildSetPlayerName()
    {
        // Clearing both containers first keeps repeated rebuilds from stacking duplicate elements
        // in them.
        mSetPlayerNameUI.Clear();
        mLoginUI.Clear();

        AddElement(mSetPlayerNameUI);
        AddElement(mLoginUI);

        // Both panels are built here; AddSetPlayerNameUI makes its panel visible and
        // AddIHaveNameUI hides its own, so the register panel shows first.
        AddSetPlayerNameUI();
        AddIHaveNameUI();
    }

    private void AddSetPlayerNameUI()
    {
        mSetPlayerNameUI.isDrawn = true;

        //-------- heading box -----
        GUIMyBoxWithHeading bgBox = new GUIMyBoxWithHeading(new Rect(), "Player Name", GUIMyBoxWithHeading.Size.BIG);
        mSetPlayerNameUI.Add(bgBox);

        //-------- input name ------
        Rect inputRect = NameInputRect;
        mNameSetPlayerName = new GUIMyInputBox(inputRect, string.Empty, "v3_input_box_label");
        mNameSetPlayerName.mMaxLength = MyConst.MAX_NAME_LENGTH;
        mSetPlayerNameUI.Add(mNameSetPlayerName);

        //-------- help button -----
        Rect helpRect = new Rect(inputRect);
        // The help button sits 30 right of the input, grows 5 above and below, and is made square;
        // a 60-high input gives a 70 by 70 button.
        helpRect.x = helpRect.xMax + 30;
        helpRect.yMin -= 5;
        helpRect.yMax += 5;
        helpRect.width = helpRect.height;
        mSetPlayerNameUI.Add(new GUIMyButton(helpRect, string.Empty, () =>
        {
            UtilityGUI.ShowInfoPopupBig(this, "Why Player Name?",
                "Set a player name to:" +
                "\nsubmit your highscores" +
                "\nsubmit ghosts & replays" +
                "\nrate levels" +
                "\nsee friend's scores, ghosts & replays");
        }, true, "v3_btn_help"));

        //-------- background box ------
        bgBox.rect = GetFixedBgBoxRect(new Rect(inputRect.xMin, inputRect.yMin, helpRect.xMax - inputRect.xMin, inputRect.height));

        Rect backRect;
        Rect nextRect;
        // Back and accept buttons straddle the bottom edge of the padded box, one on each side of
        // its center.
        GetBackAndAcceptButtonRects(bgBox.rect, out backRect, out nextRect);

        //-------- back button ------
        mSetPlayerNameUI.Add(new GUIMyButton(backRect, string.Empty, () =>
        {
            m_onClose();
        }, true, "v3_btn_close"));

        //-------- next button ------
        mSetPlayerNameUI.Add(new GUIMyButton(nextRect, string.Empty, () =>
        {
            // Accept registers the typed name; on this panel the secret is generated, never typed.
            onSetPlayerNameWithGeneratedPassword();
        }, true, "v3_btn_accept"));

        // Copies the shared back-button rectangle, pins its left edge at 10 and widens it to 427.5
        // to fit the text.
        Rect ihaveNameRect = new Rect(MyConst.Rects.BACK_BUTTON);
        ihaveNameRect.xMin = 10;
        ihaveNameRect.width = 427.5f;
        mSetPlayerNameUI.Add(new GUIMyButton(ihaveNameRect, "I have a player name", () =>
        {
            // Switching panels only flips visibility; both panels stay in the element list.
            mSetPlayerNameUI.isDrawn = false;
            mLoginUI.isDrawn = true;
        }));
    }

    private void AddIHaveNameUI()
    {
        mLoginUI.isDrawn = false;

        //-------- heading box -----
        GUIMyBoxWithHeading bgBox = new GUIMyBoxWithHeading(new Rect(), "Existing Name", GUIMyBoxWithHeading.Size.BIG);
        mLoginUI.Add(bgBox);

        //-------- input name ------
        Rect inputRect = NameInputRect;
        // The login field is 1.4 times as wide and shifted left by a fifth of the old width, so it
        // grows evenly around the same center. Example: 200 wide at x 500 becomes 280 wide at x
        // 460, still centered on 600.
        inputRect.x -= inputRect.width * 0.2f;
        inputRect.width *= 1.4f;
        mNameLogin = new GUIMyInputBox(inputRect, "Name:", "v3_input_box_label", 0.2857143f);
        mNameLogin.mMaxLength = MyConst.MAX_NAME_LENGTH;
        mLoginUI.Add(mNameLogin);

        //-------- input pass ------
        Rect passInputRect = new Rect(inputRect);
        // The secret field is a copy placed 10 below the name field.
        passInputRect.y += 10 + inputRect.height;

        mPass = new GUIMyInputBox(passInputRect, "Secret:", "v3_input_box_label", 0.2857143f);
        mLoginUI.Add(mPass);

        //-------- help button -----
        Rect helpRect = new Rect(passInputRect);
        helpRect.x = helpRect.xMax + 30;
        helpRect.yMin -= 5;
        helpRect.yMax += 5;
        helpRect.width = helpRect.height;
        mLoginUI.Add(new GUIMyButton(helpRect, string.Empty, () =>
        {
            UtilityGUI.ShowInfoPopupBig(this, "What Is Secret?",
                "A secret key is assigned to use the same name on different devices.\n\n" +
                "If you have a player name " +
                "on another device then start the game " +
                "on that device and click on the 'Player Account' button in the " +
                "'Play' menu to see your secret.");
        }, true, "v3_btn_help"));

        //-------- background box ------
        bgBox.rect = GetFixedBgBoxRect(new Rect(inputRect.xMin, inputRect.yMin, helpRect.xMax - inputRect.xMin, passInputRect.yMax - inputRect.yMin));

        Rect backRect;
        Rect nextRect;
        GetBackAndAcceptButtonRects(bgBox.rect, out backRect, out nextRect);

        //-------- close button ------
        mLoginUI.Add(new GUIMyButton(backRect, string.Empty, () =>
        {
            // Back on this panel returns to the register panel instead of closing the window.
            mSetPlayerNameUI.isDrawn = true;
            mLoginUI.isDrawn = false;
        }, true, "v3_btn_close"));

        //-------- accept button ------
        mLoginUI.Add(new GUIMyButton(nextRect, string.Empty, () =>
        {
            // Reads both fields at click time and shows any error in a popup.
            OnLoginBtn(mNameLogin.mInputText, mPass.mInputText, true);
        }, true, "v3_btn_accept"));
    }

    private void RebuildPlayerAccount()
    {
        // Online when either Facebook or name/secret login is active in WebDatabase; otherwise the
        // heading shows a colored Offline.
        string headerText = WebDatabase.IsFacebookLogin || WebDatabase.IsNamePassLogin ? "Online" : "<color=#d03c01ff>Offline</color>";
        GUIMyBoxWithHeading bgBox = new GUIMyBoxWithHeading(new Rect(), headerText, GUIMyBoxWithHeading.Size.BIG);
        AddElement(bgBox);

        string name = "Name: " + DB.GetString(DBVars.AccountName);
        string secret = "Secret: " + DB.GetString(DBVars.AccountPass);

        GUIStyle style = MyConst.FBGUISkin.GetStyle("v3_input_box_label");
        // The text width is the wider of the two labels measured in the label style and converted
        // to screen size, so both lines fit.
        float width = style.CalcScreenSize(Vector2.Max(style.CalcSize(new GUIContent(name)), style.CalcSize(new GUIContent(secret)))).x;

        Rect nameRect = NameInputRect;
        Rect passRect = new Rect(nameRect);
        passRect.y += 10 + nameRect.height;

        nameRect.width += 40 + nameRect.height;
        // The name text is centered on the widened anchor's center and then given the measured
        // width.
        nameRect.x = nameRect.center.x - width * 0.5f;
        nameRect.width = width;

        //-------- help button -----
        Rect helpRect = new Rect(passRect);
        helpRect.x = helpRect.xMax + 30;
        helpRect.yMin -= 5;
        helpRect.yMax += 5;
        helpRect.width = helpRect.height;

        AddElement(new GUIMyButton(helpRect, string.Empty, () =>
        {
            UtilityGUI.ShowInfoPopupBig(this, "What Is Secret?",
                "A secret key is assigned to use the same player name on different devices.\n\n" +
                "If you want to keep your player name " +
                "after reinstalling the game write down your secret."
            );
        }, true, "v3_btn_help"));

        //-------- background box ------
        bgBox.rect = GetFixedBgBoxRect(new Rect(nameRect.xMin - 30, nameRect.yMin, Mathf.Max(nameRect.xMax + 10, helpRect.xMax) - Mathf.Min(nameRect.xMin, passRect.xMin), passRect.yMax - nameRect.yMin));

        // The home button is centered horizontally on the box and vertically on its bottom edge.
        Rect backRect = new Rect(bgBox.rect.center.x - MyConst.BTN_SIZE_CIRCLE * 0.5f, bgBox.rect.yMax - MyConst.BTN_SIZE_CIRCLE * 0.5f, MyConst.BTN_SIZE_CIRCLE, MyConst.BTN_SIZE_CIRCLE);

        // When offline, a reload button and possibly a red error button are added beside home.
        if (!WebDatabase.IsFacebookLogin && !WebDatabase.IsNamePassLogin)
        {
            Rect reloadRect = new Rect(backRect);

            // The red button shows the stored error plus an offline notice and keeps the center
            // slot that reload started from.
            if (!string.IsNullOrEmpty(mLoginError))
            {
                AddElement(new GUIMyButton(reloadRect, string.Empty, () =>
                {
                    UtilityGUI.ShowErrorPopupBig(this, "Error", mLoginError + "\n\n" + "You are offline, cannot submit highscores, ghosts & replays!");
                }, true, "v3_btn_help_red"));
            }
            else if (!mIsConstructor)
            {
                Debug.LogError("GUIWindowLogin: RebuildPlayerAccount: mLoginError is empty and user is not logged in!");
            }

            // Spreads the row: home moves one button width plus 20 left of center, reload the same
            // distance right, and the error button, if any, keeps the center. Example: a 70-wide
            // button at x 365 puts home at 275 and reload at 455.
            backRect.x -= backRect.width + 20;
            reloadRect.x += backRect.width + 20;

            GUIMyButton reloadBtn = new GUIMyButton(reloadRect, string.Empty, () =>
            {
                // Retries with the stored name and secret and shows any error in a popup.
                OnLoginBtn(DB.GetString(DBVars.AccountName), DB.GetString(DBVars.AccountPass), true);
            }, true, "v3_btn_restart");
            AddElementWithIcon(reloadBtn, MyConst.Textures.MF_ICON_STAR);
        }

        //-------- input name/pass ------
        AddElement(new GUIMyText(nameRect, name, "v3_input_box_label"));
        AddElement(new GUIMyText(passRect, secret, "v3_input_box_label"));

        AddElement(new GUIMyButton(backRect, string.Empty, () =>
        {
            m_onClose();
        }, true, "v3_btn_home"));
    }

    /// <summary>
    /// Pads the content rectangle by 30 on each side and 44 above for the heading, and below by
    /// half a circle button plus 15, so buttons on the bottom edge clear the content. Only the
    /// local copy changes, and that copy is returned.
    /// </summary>
    private Rect GetFixedBgBoxRect(Rect p_content)
    {
        p_content.xMin -= 30;
        p_content.yMin = p_content.yMin - 39 - 5;
        p_content.xMax += 30;
        p_content.yMax = p_content.yMax + MyConst.BTN_SIZE_CIRCLE * 0.5f + 10 + 5;

        return p_content;
    }

    private static void GetBackAndAcceptButtonRects(Rect p_box, out Rect p_back, out Rect p_accept)
    {
        // Back is centered 52.5 left of the box center and accept 105 further right, so the pair
        // is symmetric about the center; both are vertically centered on the bottom edge.
        p_back = new Rect(p_box.center.x - 52.5f - MyConst.BTN_SIZE_CIRCLE * 0.5f, p_box.yMax - MyConst.BTN_SIZE_CIRCLE * 0.5f, MyConst.BTN_SIZE_CIRCLE, MyConst.BTN_SIZE_CIRCLE);
        p_accept = new Rect(p_back.x + 105f, p_back.y, p_back.width, p_back.height);
    }

    private static float GetSecureRandomValue()
    {
        // Takes 32 random bits, keeps the top 24 and divides by 16777216, giving a value in [0,
        // 1). All-ones bits yield 16777215 / 16777216, just under 1, and 24 bits fit a float
        // exactly, so the result never rounds up to 1.
        byte[] bytes = new byte[4];
        sSecureRandom.GetBytes(bytes);
        return (System.BitConverter.ToUInt32(bytes, 0) >> 8) / 16777216f;
    }

    private static int GetSecureRandomRange(int p_min, int p_maxExclusive)
    {
        // Scales the unit value to the span and truncates, giving [p_min, p_maxExclusive).
        // Example: 'A' to 'Z'+1 spans 26, so 65 plus 0 to 25 covers A through Z.
        return p_min + (int)(GetSecureRandomValue() * (p_maxExclusive - p_min));
    }

    private void onSetPlayerNameWithGeneratedPassword()
    {
        string name = mNameSetPlayerName.mInputText;

        string pass = string.Empty;
        // Builds an eight-character secret. Each character is upper case when the draw is below
        // 0.33, lower case below 0.66 and a digit otherwise, so digits are slightly more likely.
        for (int i = 0; i < 8; ++i)
        {
            float rand = GetSecureRandomValue();
            if (rand < 0.33f)
            {
                pass += System.Convert.ToChar(GetSecureRandomRange('A', 'Z' + 1));
            }
            else if (rand < 0.66f)
            {
                pass += System.Convert.ToChar(GetSecureRandomRange('a', 'z' + 1));
            }
            else
            {
                pass += System.Convert.ToChar(GetSecureRandomRange('0', '9' + 1));
            }
        }

        // Validation uses the typed name; the generated secret is never empty, so only an empty
        // name fails here.
        if (checkValidInput(mNameSetPlayerName.mInputText, pass))
        {
            GUIMyWindowPopupBase waitPopup = UtilityGUI.ShowLoadingPopup(m_parent, this);

            // Checks availability first: OK means the name is free and the account is created, and
            // any other answer ends the attempt with an error.
            WebDatabase.CheckIfAccountExists(m_parent, name, (string serverAnswer) =>
            {
                // The window was already closed by a successful login, so only the loading popup
                // is dismissed.
                if (mIsClosed)
                {
                    waitPopup.Close();
                    return;
                }

                if (serverAnswer == WebDatabase.ResultCodes.OK)
                {
                    WebDatabase.CreateAccount((MonoBehaviour)m_parent, name, pass, null, (string createAnswer) =>
                    {
                        // The error text is cleared before the result is checked and refilled if
                        // creation failed.
                        mLoginError = string.Empty;
                        waitPopup.Close();
                        if (mIsClosed)
                        {
                            return;
                        }

                        if (createAnswer == WebDatabase.ResultCodes.OK)
                        {
                            // Stores and caches the credentials before onLoggedIn, which gets an
                            // empty saved-game string for the new account.
                            DB.SetString(DBVars.AccountName, name);
                            DB.SetString(DBVars.AccountPass, pass);
                            WebDatabase.CacheAccountNamePass(name, pass);

                            onLoggedIn(string.Empty);
                        }
                        else
                        {
                            mLoginError = "Sorry,\naccount registration failed,\nplease try again!" + "\n(" + createAnswer + ")";
                            UtilityGUI.ShowErrorPopupBig(this, "Error", mLoginError);
                        }
                    });
                }
                else
                {
                    waitPopup.Close();

                    // EXISTS means the name is taken, any other non-empty answer is shown as is,
                    // and an empty or null answer is reported as a connection problem.
                    if (serverAnswer == WebDatabase.ResultCodes.EXISTS)
                    {
                        mLoginError = "Sorry,\n'" + name + "'\nis already registered,\nplease try another name...";
                    }
                    else if (!string.IsNullOrEmpty(serverAnswer))
                    {
                        mLoginError = "A problem has occurred!\n" + serverAnswer;
                    }
                    else
                    {
                        mLoginError = "Please check your internet connection!";
                    }

                    UtilityGUI.ShowErrorPopupBig(this, "Error", mLoginError);
                }
            });
        }
    }

    /// <summary>
    /// Handles the login reply. It returns true when the window is already closed or the reply
    /// verifies. On any error it returns false after setting mLoginError; with p_isShowErrors it
    /// shows a popup whose button rebuilds the login and play windows, otherwise it logs and
    /// rebuilds at once.
    /// </summary>
    private bool OnLogInServerAnswer(GUIMyWindowPopupBase pWaitPopup, string pServerAnswer, bool pIsFacebook, string pName, string pPass, bool p_isShowErrors)
    {
        if (mIsClosed)
        {
            // A reply that arrives after login has finished is ignored.
            return true;
        }

        pWaitPopup.Close();

        if (!WebDatabase.ResultCodes.IsAnyError(pServerAnswer))
        {
            mLoginError = string.Empty;

            bool isSuccessful = false;

            // A valid reply has the form hash;payload, and a missing semicolon or one at index 0
            // leaves isSuccessful false. Example: 'ab12;data' splits into 'ab12' and 'data'.
            int semicolonPos = pServerAnswer.IndexOf(";");
            if (semicolonPos > 0) //good
            {
                string equationResult = pServerAnswer.Substring(0, semicolonPos);
                pServerAnswer = pServerAnswer.Substring(semicolonPos + 1);

                // The prefix must equal WebDatabase.GetSHA1Hash of the payload joined with extra
                // strings taken from a loaded resource and the main camera's name; only then are
                // the credentials cached and stored.
                if (equationResult == WebDatabase.GetSHA1Hash(pServerAnswer + ((StringHolder)Resources.Load("Missions/MissionInfo")).content[2] +
                                                              ((StringHolder)Resources.Load("Missions/MissionInfo")).content[int.Parse(((StringHolder)Resources.Load("Missions/MissionInfo")).content[11])] +
                                                              ((StringHolder)Resources.Load("Missions/MissionInfo")).content[int.Parse(((StringHolder)Resources.Load("Missions/MissionInfo")).content[13]) -
                                                                                                                             int.Parse(((StringHolder)Resources.Load("Missions/MissionInfo")).content[15])] + "f" + Camera.main.name[8] + "e"))
                {
                    if (pIsFacebook)
                    {
                        WebDatabase.CacheAccountFacebook(pName, pPass);
                    }
                    else
                    {
                        WebDatabase.CacheAccountNamePass(pName, pPass);
                    }

                    DB.SetString(DBVars.AccountName, pName);
                    DB.SetString(DBVars.AccountPass, pPass);

                    // The payload after the semicolon is handed on as the synchronized saved-game
                    // string.
                    onLoggedIn(pServerAnswer);

                    isSuccessful = true;
                }
            }

            if (isSuccessful)
            {
                return true;
            }

            // Reached when the reply was no error code but failed the format or hash check.
            mLoginError = "Server message corrupted!";

            if (p_isShowErrors)
            {
                GUIWindowPopupCircleButtons errorPopup = UtilityGUI.ShowErrorPopupBig(this, "Error", mLoginError);
                errorPopup.AddOnButtonFunction(UtilityGUI.GetInfoAndErrorButtonType(), () =>
                {
                    reloadLoginAndPlay();
                });
            }
            else
            {
                Debug.LogError("ServerMessageCorrupted: " + pServerAnswer);
                reloadLoginAndPlay();
            }

            return false;
        }

        // Maps error replies: null means no connection, the wrong-password code gets a readable
        // message, and any other code is shown as it came.
        if (pServerAnswer == null)
        {
            mLoginError = "Please check your internet connection!";
        }
        else if (pServerAnswer == WebDatabase.ResultCodes.ERROR_WRONG_PASSWORD)
        {
            mLoginError = "Given name and password\ndo not match!";
        }
        else
        {
            mLoginError = pServerAnswer;
        }

        if (p_isShowErrors)
        {
            GUIWindowPopupCircleButtons errorPopup = UtilityGUI.ShowErrorPopupBig(this, "Error", mLoginError);
            errorPopup.AddOnButtonFunction(UtilityGUI.GetInfoAndErrorButtonType(), () =>
            {
                reloadLoginAndPlay();
            });
        }
        else
        {
            Debug.LogError("ServerError: " + pServerAnswer);
            reloadLoginAndPlay();
        }

        return false;
    }

    /// <summary>
    /// Ends every successful login or registration: marks the window closed for pending callbacks,
    /// records that auto-login ran, flags synchronization as visited, applies the saved-game string
    /// and runs the constructor's callback if one was given.
    /// </summary>
    private void onLoggedIn(string pSavedGame)
    {
        mIsClosed = true;

        sIsAutoLoginExecuted = true;

        DB.SetBool(DBVars.IsSynchronizeVisited, true);

        DatabaseHelper.LoadSynchronizedVarsFromString(pSavedGame);

        if (m_onLoggedIn != null)
        {
            m_onLoggedIn();
        }
    }

    /// <summary>
    /// Shows an error popup and returns false when either value is null or empty.
    /// </summary>
    private bool checkValidInput(string pName, string pPass)
    {
        if (!string.IsNullOrEmpty(pName) && !string.IsNullOrEmpty(pPass))
        {
            return true;
        }
        else
        {
            UtilityGUI.ShowErrorPopupBig(this, "Error", "Empty name or secret\n\nPlease enter\nname and secret!");
            return false;
        }
    }

    /// <summary>
    /// Rebuilds both windows so their account state and buttons show the latest result.
    /// </summary>
    private void reloadLoginAndPlay()
    {
        GUIMainMenu.Instance.RebuildWindow(GUIWindowType.LOGIN);
        GUIMainMenu.Instance.RebuildWindow(GUIWindowType.PLAY);
    }
}
