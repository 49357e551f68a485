/*
 * Builds a six-tab highscores popup: the local tab is filled at once from stored scores, and the
 * friends, 24h, 7d, 30d and all-time tabs show a loading text until the WebDatabase.GetScore
 * callback parses the server answer and fills them. Each tab is a container holding a heading box
 * on the right and rank, score and name elements on the left. The home, restart and continue
 * buttons report back by sending messages to the parent. Update turns menu key presses into the
 * same actions. It also polls m_ghostToRun, which the replay buttons and SetGhostToRun set, and
 * starts the ghost replay once its download is complete.
 */
using UnityEngine;


public partial class GUIWindowHighscoresPopup : GUIMyWindowPopupBase
{
    private GUIBase m_parent;
    private GUIMyWindowBase m_parentWindow;
    /// <summary>
    /// Ghost picked for replay; Update polls its download every frame and clears this field once
    /// the download is complete.
    /// </summary>
    private GhostData m_ghostToRun;
    /// <summary>
    /// Loading popup shown while m_ghostToRun downloads; Update opens it at most once and closes it
    /// when progress reaches 1.
    /// </summary>
    private GUIMyWindowPopupBase m_ghostLoadingPopup;
    private string m_tableName;
    private int m_score;
    /// <summary>
    /// Stays null outside the game scenes or when there is no next level; Update checks for null
    /// before calling its function.
    /// </summary>
    private GUIMyButton m_continueBtn;

    public GUIWindowHighscoresPopup(GUIBase parent, GUIMyWindowBase parentWindow, string tableName, bool isNewRecord, int score) :
      base(parent)
    {
        m_parent = parent;
        m_parentWindow = parentWindow;
        m_tableName = tableName;
        m_score = score;

        Rect fullscreenButtonRect = new Rect(MyConst.MF_POPUP_FULLSCREEN_RECT);

        // Bottom tab button slot; the loop below moves it up by its own height for each tab, so
        // the six buttons stack upward from here.
        Rect btnLocalRect = new Rect(25, MyConst.SCREEN_HEIGHT - 20 - 5 - 95 - 47.5f, 95, 95);

        float leftBoxWidth = 345f;

        Rect leftBoxBgRect = new Rect(btnLocalRect);
        // Stretches the background upward over six button heights plus a margin, so it covers the
        // whole stack of tab buttons.
        leftBoxBgRect.yMin = btnLocalRect.yMax - 6f * btnLocalRect.height - 5f;
        leftBoxBgRect.yMax += 5f;
        leftBoxBgRect.xMin -= 5f;
        leftBoxBgRect.xMax += 20f;

        AddElement(new GUIMyBox(leftBoxBgRect, string.Empty, "v3_box_outter"));

        Rect leftBoxRect = new Rect(leftBoxBgRect);
        leftBoxRect.xMin = btnLocalRect.xMax + 5f;
        leftBoxRect.width = leftBoxWidth;
        leftBoxRect.yMin -= 10f;
        leftBoxRect.yMax += 10f;

        AddElement(new GUIMyBoxWithHeading(leftBoxRect, "Highscores", GUIMyBoxWithHeading.Size.BIG));

        // The right box is sized from the left box: 72% of its height, with a width of 1.415 times
        // that height.
        float rightBoxHeight = leftBoxRect.height * 0.72f;
        float rightBoxWidth = rightBoxHeight * 1.415f;
        Rect rightBoxRect = new Rect(btnLocalRect.xMax + leftBoxWidth + 20f, MyConst.SCREEN_HEIGHT - rightBoxHeight - 10 - 47.5f, rightBoxWidth, rightBoxHeight);

        GUIMyContainer[] tabs = new GUIMyContainer[6];
        GUIMyBoxWithHeading[] bgBoxes = new GUIMyBoxWithHeading[6];
        for (int i = 0; i < 6; i++)
        {
            tabs[i] = new GUIMyContainer();
            bgBoxes[i] = AddRightBoxBackground(tabs[i], rightBoxRect, i);
            // Every tab, the local one included, shows this text until the server callback
            // replaces it.
            bgBoxes[i].m_bodyText = "Loading highscores please wait...";
        }
        getLocalTab(tabs[0], leftBoxRect, rightBoxRect, isNewRecord, score, tableName);

        GUIMyTabBox tabBox = new GUIMyTabBox(fullscreenButtonRect, 60, new string[] { string.Empty, string.Empty, "24h", "7d", "30d", "all" }, tabs, Color.white, MyConst.NOT_SELECTED_TAB_COLOR_FACTOR);
        tabBox.SetTabButtonStyle(0, "v3_btn_account");
        tabBox.SetTabButtonStyle(1, "v3_btn_community");
        for (int i = 2; i < 6; ++i) { tabBox.SetTabButtonStyle(i, "v3_btn_toggle_empty"); }
        // Walks from the last tab to the first so tab 5 gets the lowest slot and tab 0 the
        // highest.
        for (int i = 5; i >= 0; --i)
        {
            tabBox.SetTabButtonRect(i, btnLocalRect);
            btnLocalRect.y -= btnLocalRect.height;
        }
        AddElement(tabBox);

        // Callback for the server answer; it refills the tab containers and selects a starting
        // tab, and it uses the bgBoxes, tabs and rect locals captured from the constructor.
        WebDatabase.GetScore(parent, tableName, delegate(string serverAnswer)
        {
            if (WebDatabase.ResultCodes.IsAnyError(serverAnswer))
            {
                for (int i = 0; i < 6; i++)
                {
                    // A null answer is reported as a connection problem; any other error answer is
                    // shown as a server error with the raw answer appended.
                    if (serverAnswer == null)
                    {
                        bgBoxes[i].m_bodyText = "Could not load highscores!\nPlease check your internet connection!";
                    }
                    else
                    {
                        bgBoxes[i].m_bodyText = "Sorry!\nServer error!\n" + serverAnswer;
                    }
                    bgBoxes[i].m_bodyText = "<color=#f9e484ff>" + bgBoxes[i].m_bodyText + "</color>";
                }
                return;
            }

            for (int i = 0; i < 6; i++)
            {
                bgBoxes[i].m_bodyText = string.Empty;
            }

            // Four ';' parts mean a list without a player record, which goes to the offline tabs.
            // Six parts mean part 0 is the player's record and parts 1 to 5 are the lists for tabs
            // 1 to 5. A different count is only logged.
            string[] split = serverAnswer.Split(';');
            bool is_facebook_offline_list = (split.Length == 4);
            if (!is_facebook_offline_list && split.Length != 6)
            {
                Debug.LogError("GUIWindowHighscoresPopup: getTab: Format error in " + serverAnswer);
            }

            string[] playerScore = null;
            if (!is_facebook_offline_list)
            {
                // The player record has ten '#' fields: field 0 is the account name, fields 1 to 4
                // feed the scores and fields 5 to 9 the ranks of tabs 1 to 5.
                playerScore = split[0].Split('#');
                if (playerScore.Length != 10)
                {
                    Debug.LogError("GUIWindowHighscoresPopup: getTab: Format error in " + split[0] + " (" + serverAnswer + ")");
                }

                if (WebDatabase.IsFacebookLogin)
                {
                    WebDatabase.UpdateCachedAccountName(playerScore[0]);
                }
            }


            if (is_facebook_offline_list)
            {
                AddFriendsOfflineTab(tabs[1], leftBoxRect, rightBoxRect, bgBoxes[1]);
                // In the offline case the four parts 0 to 3 go to tabs 2 to 5; tab 1 gets the
                // set-name prompt instead.
                for (int i = 1; i < 5; i++)
                {
                    getTabOffline(tabs[i + 1], leftBoxRect, rightBoxRect, split[i - 1], i + 1);
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    // Tab i+1 gets rank field i+5. For i 0 to 3 the score is field i+1, and for
                    // the last tab (i 4) the score is field 1.
                    getTab(tabs[i + 1], leftBoxRect, rightBoxRect, i == 4 ? playerScore[1] : playerScore[i + 1], playerScore[i + 1 + 4], split[i + 1], isNewRecord, i + 1);
                }

                // check friends
                AddFriendsTabButton(tabs[1], rightBoxRect, split[1].Length > 0, tableName, isNewRecord);
            }

            // Opens the friends tab only when a friends list came back non-empty; otherwise it
            // opens the 24h tab (index 2).
            if (is_facebook_offline_list || split[1].Length == 0)
            {
                tabBox.mSelectedTab = 2;
            }
            else
            {
                tabBox.mSelectedTab = 1;
            }

        });

        Rect restartRect = new Rect(0, 0, 95f, 95f);
        restartRect.center = new Vector2(leftBoxRect.xMin + 20f + 47.5f, leftBoxRect.yMax);
        AddElement(new GUIMyButton(restartRect, string.Empty, delegate()
        {
            m_parent.SendMessage("OnHighscoresCloseBtn");
        }, true, "v3_btn_home"));

        // The restart and continue buttons exist only in the two game scenes.
        if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "GameSplitScreen2Player")
        {
            Rect nextLevelRect = new Rect(restartRect);
            nextLevelRect.x += nextLevelRect.width + 10f;
            AddElement(new GUIMyButton(nextLevelRect, string.Empty, delegate()
            {
                m_parent.SendMessage("OnHighscoresRestartBtn");
            }, true, "v3_btn_restart"));

            // -1 means no continue button is added. Inside the click handler, -3 and -2 send the
            // two community-level messages and any other index sends the plain continue message.
            int nextLevelIndex = GUILevelDatabase.Instance.GetNextLevelIndex();
            if (nextLevelIndex != -1)
            {
                nextLevelRect.x += nextLevelRect.width + 10f;
                m_continueBtn = new GUIMyButton(nextLevelRect, string.Empty, delegate()
                {
                    if (nextLevelIndex == -3)
                    {
                        m_parent.SendMessage("OnHighscoresContinueRndCommunityLevelBtn");
                    }
                    else if (nextLevelIndex == -2)
                    {
                        m_parent.SendMessage("OnHighscoresContinueWithCommunityLevelsBtn");
                    }
                    else
                    {
                        m_parent.SendMessage("OnHighscoresContinueBtn");
                    }
                }, true, "v3_btn_play");
                AddElement(m_continueBtn);
            }
        }
    }

    public override void Update()
    {
        base.Update();

        bool continueBtnPressed, restartBtnPressed;
        // Skips key handling in a frame where s_keyPressedFrameNum shows a popup already used a
        // key press, so one press does not act twice. Marking the frame below claims it for this
        // popup.
        if (GUIMyWindowPopupBtnActionBase.s_keyPressedFrameNum != Time.frameCount)
        {
            PlayerInputRewired.GetMenuButtons(out continueBtnPressed, out restartBtnPressed);
        }
        else
        {
            continueBtnPressed = false;
            restartBtnPressed = false;
        }
        if (continueBtnPressed || restartBtnPressed)
        {
            GUIMyWindowPopupBtnActionBase.s_keyPressedFrameNum = Time.frameCount;


            if (continueBtnPressed)
            {
                // Outside the game scenes, continue closes the highscores. Inside them it runs the
                // continue button's handler, so it does nothing when that button was not created.
                if (Application.loadedLevelName != "Game" && Application.loadedLevelName != "GameSplitScreen2Player")
                {
                    GUIMyWindowPopupBtnActionBase.s_keyPressedFrameNum = Time.frameCount;
                    m_parent.SendMessage("OnHighscoresCloseBtn");
                }
                else if (m_continueBtn != null && m_continueBtn.function != null)
                {
                    m_continueBtn.function();
                }
            }
            else
            {
                GUILevelBase levelBase = m_parent as GUILevelBase;
                if (levelBase != null)
                {
                    levelBase.RestartLevel();
                }
            }
            if (m_parent.audio != null) { m_parent.audio.PlayOneShot(MyConst.Sounds.BTN_CLICK, 0.5f); }
        }

        if (m_ghostToRun != null)
        {
            // A ghost counts as ready only at progress exactly 1; until then the loading popup is
            // kept open. The replay starts only when data is present, and the ghost is cleared
            // either way so the replay is not repeated.
            if (m_ghostToRun.ReplayDataDownloadProgress == 1)
            {
                if (m_ghostLoadingPopup != null)
                {
                    m_ghostLoadingPopup.Close();
                    m_ghostLoadingPopup = null;
                }

                if (m_ghostToRun.ReplayData != null)
                {
                    PlayerReplay.ReplayGhost(m_ghostToRun.ReplayData, m_ghostToRun.Name, m_ghostToRun.Score);
                }
                m_ghostToRun = null;
            }
            else
            {
                if (m_ghostLoadingPopup == null)
                {
                    m_ghostLoadingPopup = UtilityGUI.ShowLoadingPopup(m_parent, this);
                }
            }
        }
    }

    /// <summary>
    /// Lets other windows queue a ghost; the replay then starts through the polling in Update.
    /// </summary>
    public void SetGhostToRun(GhostData p_ghostToRun)
    {
        m_ghostToRun = p_ghostToRun;
    }

    /// <summary>
    /// The rank is the index of the first of ten stored local scores that equals p_score, or for
    /// which IsBetterScore(stored, p_score) holds. If none matches, the index is 10. For example,
    /// if index 2 is the first stored score equal to p_score, FormatRank gets "2". When the parent
    /// is not a level, the rank stays "1st" and the XP sum is shown instead of a list.
    /// </summary>
    private void getLocalTab(GUIMyContainer p_container, Rect p_leftBoxRect, Rect p_rightBoxRect, bool p_isNewRecord, int p_score, string p_tableName)
    {
        string pRank = "1st";
        GUILevelBase levelBase = m_parent as GUILevelBase;
        if (levelBase != null)
        {
            int pIndexOfRank;
            for (pIndexOfRank = 0; pIndexOfRank < 10; pIndexOfRank++)
            {
                int localScore = DB.GetInt(DBVars.LocalScore(p_tableName, pIndexOfRank));
                if (localScore == p_score || levelBase.IsBetterScore(localScore, p_score))
                    break;
            }
            pRank = UtilityGUI.FormatRank(pIndexOfRank.ToString());
        }

        AddLeftBoxElements(p_container, p_leftBoxRect, 0, pRank, p_isNewRecord, p_score);

        Rect bgBoxRect, textLabelRect, scoreTextRect, replayBtnRect;
        GetTop10Rects(p_rightBoxRect, out bgBoxRect, out textLabelRect, out scoreTextRect, out replayBtnRect);

        p_container.Add(new GUIMyBox(bgBoxRect, string.Empty, "v3_box_inner"));
        p_container.Add(new GUIMyText(textLabelRect, "Best local scores", "v3_score_left"));

        string pScoreText;
        if (levelBase != null)
        {
            bool isRaceLevel = !GUILevelBase.InstanceLevelBase.IsTrickLevel;
            // The list is read through the level's own table name, while the rank above uses
            // p_tableName.
            string pTableName = levelBase.GetHighscoresTableName();
            pScoreText = string.Empty;
            for (int i = 0; i < 10; ++i)
            {
                int localScore = DB.GetInt(DBVars.LocalScore(pTableName, i));
                // Stored slots holding -1 are skipped, so the list shows only filled entries.
                if (localScore != -1)
                {
                    if (pScoreText.Length > 0) { pScoreText += '\n'; }
                    if (isRaceLevel)
                    {
                        // A race score in milliseconds is shown as seconds with three decimals and
                        // a comma separator, e.g. 65432 becomes "65,432".
                        pScoreText += (localScore / 1000.0f).ToString("0.000").Replace(".", ",");
                    }
                    else
                    {
                        pScoreText += UtilityGUI.FormatBigNumber(localScore);
                    }
                }
            }

            string ghostData = DB.GetString(DBVars.LocalReplay(pTableName));
            if (!string.IsNullOrEmpty(ghostData) && levelBase.IsReplayable)
            {
                p_container.Add(new GUIMyButton(replayBtnRect, "Replay", delegate()
                {
                    // Only queues the local replay; Update handles the download wait and the
                    // playback.
                    m_ghostToRun = new PlayerGhostData(m_tableName);
                }, true, "v3_btn_replay"));
            }
        }
        else
        {
            pScoreText = UtilityGUI.FormatBigNumber(DatabaseHelper.GetXPSum());
        }
        p_container.Add(new GUIMyText(scoreTextRect, pScoreText, "v3_score_right"));
    }

    /// <summary>
    /// Fills one online tab: the rank and score strings from the player record go to the left box,
    /// and the list part goes to the right box. A score that fails to parse is shown as 0.
    /// </summary>
    private void getTab(GUIMyContainer container, Rect p_leftBoxRect, Rect p_rightBoxRect, string playerScore, string playerRank, string data, bool isNewRecord, int p_index)
    {
        playerRank = UtilityGUI.FormatRank(playerRank);

        int pPlayerScore;
        if (!int.TryParse(playerScore, out pPlayerScore))
        {
            pPlayerScore = 0;
        }

        AddLeftBoxElements(container, p_leftBoxRect, p_index, playerRank, isNewRecord, pPlayerScore);

        getTab(container, p_leftBoxRect, p_rightBoxRect, data, p_index);
    }

    /// <summary>
    /// Same as the online tab, but the left box prompts for a player name, since there is no player
    /// record.
    /// </summary>
    private void getTabOffline(GUIMyContainer container, Rect p_leftBoxRect, Rect p_rightBoxRect, string data, int p_index)
    {
        AddSetPlayerNameButton(container, p_leftBoxRect);

        getTab(container, p_leftBoxRect, p_rightBoxRect, data, p_index);
    }

    /// <summary>
    /// data holds alternating '#'-separated names and scores, e.g. "Ann#1200#Bob#900" gives two
    /// rows. An empty string gives no rows. Names and scores go into two parallel multi-line texts,
    /// and rows whose name equals the cached account name are highlighted.
    /// </summary>
    private void getTab(GUIMyContainer container, Rect p_leftBoxRect, Rect p_rightBoxRect, string data, int p_index)
    {
        string[] scoresDataSplit;
        if (data.Length > 0)
        {
            scoresDataSplit = data.Split('#');
        }
        else
        {
            scoresDataSplit = new string[0];
        }

        Rect bgBoxRect, textLabelRect, scoreTextRect, replayBtnRect;
        GetTop10Rects(p_rightBoxRect, out bgBoxRect, out textLabelRect, out scoreTextRect, out replayBtnRect);

        container.Add(new GUIMyBox(bgBoxRect, string.Empty, "v3_box_inner"));

        GUIMyElementBase replayBtn = null;
        string playerNameText = string.Empty;
        string playerScoreText = string.Empty;

        bool isRaceLevel = ((m_parent is GUILevelBase) && (!GUILevelBase.InstanceLevelBase.IsTrickLevel));
        // The loop steps by two and reads index i+1, so the pair layout is needed.
        for (int i = 0; i < scoresDataSplit.Length; i += 2)
        {
            if (scoresDataSplit[i].StartsWith("? ")) // name contains "? " (question mark followed by space) in front of custom name
            {
                // Strips the "? " marker in place, so the array handed to GUIWindowSetReplayPopup
                // below also holds names without it.
                scoresDataSplit[i] = scoresDataSplit[i].Substring(2);
            }

            string pPlayerName = scoresDataSplit[i];
            string pPlayerScore = scoresDataSplit[i + 1];

            if (pPlayerName == WebDatabase.CachedName) { playerNameText += "<color=#d03c01ff>"; }
            playerNameText += pPlayerName;
            if (pPlayerName == WebDatabase.CachedName) { playerNameText += "</color>"; }
            playerNameText += '\n';

            if (pPlayerName == WebDatabase.CachedName) { playerScoreText += "<color=#d03c01ff>"; }
            int pScoreValue;
            if (int.TryParse(pPlayerScore, out pScoreValue)) // score is a number
            {
                // For race levels the score is shown as seconds, e.g. 65432 becomes "65,432".
                // Otherwise it is formatted as a large number. A score that does not parse is
                // copied as text.
                if (isRaceLevel)
                {
                    playerScoreText += (pScoreValue / 1000.0f).ToString("0.000").Replace(".", ",");
                }
                else
                {
                    playerScoreText += UtilityGUI.FormatBigNumber(pScoreValue);
                }
            }
            else
            {
                playerScoreText += pPlayerScore;
            }

            if (pPlayerName == WebDatabase.CachedName) { playerScoreText += "</color>"; }
            playerScoreText += '\n';

            // Only the first row, the top entry, can get a ghost replay button. If parsing failed,
            // TryParse has left pScoreValue at 0, and that 0 is passed on.
            if ((m_parent is GUILevelBase) && (((GUILevelBase)m_parent).IsReplayable) && (i == 0))
            {
                GhostData pGhost = UtilityGhost.GetGhost(pPlayerName, pScoreValue);
                if (pGhost != null)
                {
                    replayBtn = new GUIMyButton(replayBtnRect, string.Empty, delegate()
                    {
                        // Starts the download and queues the ghost; Update shows the loading popup
                        // until the download is complete.
                        pGhost.Download(m_parent);
                        m_ghostToRun = pGhost;
                    }, true, "v3_btn_replay");
                }
            }
        }
        // Replayable levels also get a centred button on the right box's bottom edge that opens
        // the replay chooser with this tab's name/score pairs.
        if ((m_parent is GUILevelBase) && ((GUILevelBase)m_parent).IsReplayable)
        {
            Rect setReplayButtonRect = new Rect(0, 0, 95f, 95f);
            setReplayButtonRect.center = new Vector2(p_rightBoxRect.center.x, p_rightBoxRect.yMax);
            container.Add(new GUIMyButton(setReplayButtonRect, string.Empty, delegate()
            {
                new GUIWindowSetReplayPopup((GUILevelBase)m_parent, this, scoresDataSplit);
            }, true, "v3_btn_replay"));

        }
        if (replayBtn != null)
        {
            container.Add(replayBtn);
        }

        container.Add(new GUIMyText(textLabelRect, playerNameText, "v3_score_left"));
        container.Add(new GUIMyText(scoreTextRect, playerScoreText, "v3_score_right"));
    }

    private void AddLeftBoxElements(GUIMyContainer p_container, Rect p_leftBoxRect, int p_tabIndex, string p_playerRank, bool p_isNewRecord, int p_score)
    {
        // add text
        Rect leftTopTextRect = new Rect(p_leftBoxRect);
        leftTopTextRect.yMin += 59f;
        leftTopTextRect.height = 60f;

        // A new record shows "New <tab> record!" in a smaller size; otherwise only the tab name is
        // shown, larger.
        string pLeftTopText = p_isNewRecord ? "<size=29>New " + GetLeftBoxName(p_tabIndex) + " record!</size>" : "<size=35>" + GetLeftBoxName(p_tabIndex) + "</size>";
        p_container.Add(new GUIMyText(leftTopTextRect, pLeftTopText, "v3_popup_text_big_fail"));

        // add rank
        float pRankSize = 152f;
        Rect leftCenterRankRect = new Rect(0, 0, pRankSize, pRankSize);
        // The rank square sits centred horizontally and half its own size above the left box
        // centre.
        leftCenterRankRect.center = p_leftBoxRect.center - new Vector2(0, 0.5f * pRankSize);

        p_container.Add(new GUIMyText(leftCenterRankRect, p_playerRank, "v3_btn_toggle_empty"));

        // add score
        float pButtonHeight = 0.215f * MyConst.Rects.LEVEL_END_SINGLE.height;

        Rect bottomScoreRect = new Rect(MyConst.Rects.LEVEL_END_SINGLE);
        bottomScoreRect.yMin = leftCenterRankRect.yMax + 30;
        bottomScoreRect.height = 0.15f * MyConst.Rects.LEVEL_END_SINGLE.height;
        bottomScoreRect.width *= 0.65f;
        // The bar is centred under the rank, then its left edge moves right by half an icon width
        // to make room for the icon that overlaps it.
        bottomScoreRect.x = leftCenterRankRect.center.x - bottomScoreRect.width * 0.5f;
        bottomScoreRect.xMin += pButtonHeight * 0.5f;

        // Race parents show the score as a precise time; trick and casual parents show a formatted
        // number.
        string pScoreText = (m_parent is GUIRaceBase) ? UtilityGUI.FormatTimeStringPrecise(p_score) : UtilityGUI.FormatBigNumber(p_score);
        string pBackgroundTexture = (m_parent is GUITrickBase || m_parent is GUIRaceBase) ? "v3_score_level_end_box" : "v3_score_level_end_box_blue";
        p_container.Add(new GUIMyText(bottomScoreRect, pScoreText, pBackgroundTexture));

        Rect pScoreIconRect = new Rect(bottomScoreRect);
        pScoreIconRect.yMin = bottomScoreRect.center.y - 0.5f * pButtonHeight;
        pScoreIconRect.xMin -= 0.5f * pButtonHeight;
        pScoreIconRect.width = pButtonHeight;
        pScoreIconRect.height = pButtonHeight;

        // Icon and label follow the parent type: star and "score:" for trick, clock and "seconds:"
        // for race, and the XP icon and "experience:" otherwise.
        string pIconTexture = "v3_btn_xp"; // casual
        if (m_parent is GUITrickBase)
        {
            pIconTexture = "v3_btn_star";
        }
        else if (m_parent is GUIRaceBase)
        {
            pIconTexture = "v3_btn_clock";
        }
        p_container.Add(new GUIMyText(pScoreIconRect, string.Empty, pIconTexture));

        Rect pScoreTypeTextRect = new Rect(bottomScoreRect);
        pScoreTypeTextRect.xMin = pScoreIconRect.xMax;
        pScoreTypeTextRect.height *= 0.55f;
        pScoreTypeTextRect.y += 1; // manual alignment from above

        string pScoreTypeText = "experience:";
        if (m_parent is GUITrickBase)
        {
            pScoreTypeText = "score:";
        }
        else if (m_parent is GUIRaceBase)
        {
            pScoreTypeText = "seconds:";
        }

        string scoreTypeColor = (m_parent is GUILevelBase) ? "#cf3c00ff" : "#294766ff";
        p_container.Add(new GUIMyText(pScoreTypeTextRect, "<size=21><color=" + scoreTypeColor + ">" + pScoreTypeText + "</color></size>", "v3_label_middle_left"));
    }

    /// <summary>
    /// Returns the heading box so the caller can set its body text later, for loading, error or
    /// offline messages.
    /// </summary>
    private GUIMyBoxWithHeading AddRightBoxBackground(GUIMyContainer p_container, Rect p_rightBoxRect, int p_tabIndex)
    {
        GUIMyBoxWithHeading pBackgroundBox = new GUIMyBoxWithHeading(p_rightBoxRect, GetRightBoxName(p_tabIndex), GUIMyBoxWithHeading.Size.BIG);
        p_container.Add(pBackgroundBox);
        return pBackgroundBox;
    }

    private string GetLeftBoxName(int p_tabIndex)
    {
        switch (p_tabIndex)
        {
            case 0: return "local";
            case 1: return "friends";
            case 2: return "24 hours";
            case 3: return "7 days";
            case 4: return "30 days";
            // Any index outside 0 to 4 falls through to "all time".
            default:
            case 5: return "all time";
        }
    }

    private string GetRightBoxName(int p_tabIndex)
    {
        switch (p_tabIndex)
        {
            case 0: return "Top 10 (local)";
            case 1: return "Top 10 (friends)";
            case 2: return "Top 10 (24 hours)";
            case 3: return "Top 10 (7 days)";
            case 4: return "Top 10 (30 days)";
            // As in GetLeftBoxName, any index outside 0 to 4 gives the all-time heading.
            default:
            case 5: return "Top 10 (all time)";
        }
    }

    private void AddSetPlayerNameButton(GUIMyContainer container, Rect p_leftBoxRect)
    {
        Rect topTextRect = new Rect(p_leftBoxRect);
        topTextRect.yMin = topTextRect.center.y - 60f;
        topTextRect.height = 120f;
        topTextRect.xMin += 5f;
        topTextRect.xMax -= 5f;
        // The prompt text is 120 units high and centred vertically in the left box; the button is
        // centred just below it.
        container.Add(new GUIMyText(topTextRect, "Set player name and be part of the community!", "v3_popup_text_big_fail"));

        Rect bottomButtonRect = new Rect(topTextRect);
        bottomButtonRect.width = 285f;
        bottomButtonRect.height = 60f;
        bottomButtonRect.center = new Vector2(topTextRect.center.x, topTextRect.yMax + 30);
        container.Add(new GUIMyButton(bottomButtonRect, "<size=29>Set Player Name</size>", delegate()
        {
            // Opens the login window only when the parent is a level; anywhere else it only logs
            // an error.
            if (m_parent is GUILevelBase)
            {
                ((GUILevelBase)m_parent).ShowLoginWindow();
            }
            else
            {
                Debug.LogError("GUIWindowHighscoresPopup: player name can only be set in level menus!");
            }
        }));

        GUIMyIcon pIcon = GUIMyWindowBase.GetIcon(bottomButtonRect, true, MyConst.Textures.MF_ICON_STAR, 10f);
        if (pIcon != null)
        {
            pIcon.rect.yMin -= 20;
            pIcon.rect.xMax += 20;
            container.Add(pIcon);
        }
    }

    private void AddFriendsTabButton(GUIMyContainer container, Rect p_rightBoxRect, bool hasFriends, string tableName, bool isNewRecord)
    {
        Rect addFriendsBtnRect = new Rect(p_rightBoxRect);
        addFriendsBtnRect.height = 95f;
        addFriendsBtnRect.width = 95f;
        addFriendsBtnRect.center = new Vector2(p_rightBoxRect.xMin + 20f + 95f * 0.5f, p_rightBoxRect.yMax);
        container.Add(new GUIMyButton(addFriendsBtnRect, string.Empty, delegate()
        {
            // Closes this popup before opening the friends popup, and passes on the table name,
            // record flag and score it needs.
            Close();
            UtilityGUI.ShowFriendsPopup(m_parent, m_parentWindow, tableName, isNewRecord, m_score);
        }, true, "v3_btn_community"));

        // With no friends in the list, a star icon is placed on the button's upper right part.
        if (!hasFriends)
        {
            Rect iconRect = new Rect(addFriendsBtnRect);
            iconRect.height *= 0.5f;
            iconRect.xMin = iconRect.xMax - iconRect.height;
            iconRect.width = iconRect.height;
            container.Add(new GUIMyIcon(iconRect, MyConst.Textures.MF_ICON_STAR, 10f));
        }
    }

    private void AddFriendsOfflineTab(GUIMyContainer container, Rect p_leftBoxRect, Rect p_rightBoxRect, GUIMyBoxWithHeading p_bgBox)
    {
        // Turns the friends tab's heading box into a set-name prompt, on top of the left-box name
        // button.
        p_bgBox.m_bodyText = "<color=#f9e484ff>With a player name you can add friends!\nSee their best scores and their best replays!\nGET A PLAYER NAME NOW! :)</color>";
        AddSetPlayerNameButton(container, p_leftBoxRect);
    }
}
