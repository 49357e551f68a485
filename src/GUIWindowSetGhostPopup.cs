/*
 * Two list popups built on GUIWindowNameListPopupBase. The ghost popup requests the level's
 * ghosts, lists them with category header rows and score lines, and marks the selected one.
 * Clicking a ghost either replaces the level's ghost at once or starts a download; Update polls
 * the download and shows a loading popup while any is pending. The replay popup turns a flat
 * name/score array from the highscores into buttons that download a ghost and hand it to the
 * highscores popup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup window that shows the available ghosts for the level to select one.
/// </summary>
public class GUIWindowSetGhostPopup : GUIWindowNameListPopupBase
{
    private GUILevelBase m_parentLevel;

    /// <summary>
    /// Parallel to m_downloadDatas: the same index refers to the same pending download.
    /// </summary>
    private List<GUIMyButton> m_downloadBtns = new List<GUIMyButton>();
    private List<GhostData> m_downloadDatas = new List<GhostData>();
    private GUIMyButton m_selectedBtn;

    private GUIMyWindowPopupBase m_loadingPopup;

    public GUIWindowSetGhostPopup(GUILevelBase p_parent, GUIMyWindowBase p_parentWindow) :
        base(p_parent, p_parentWindow, "Ghosts", default(GUIWindowPopupCircleButtons.ButtonType))
    {
        m_parentLevel = p_parent;

        StartLoading();
    }

    public override void Update()
    {
        base.Update();

        // A loading popup stays open exactly while at least one download is pending.
        if (m_loadingPopup != null && m_downloadDatas.Count == 0)
        {
            m_loadingPopup.Close();
            m_loadingPopup = null;
        }
        else if (m_loadingPopup == null && m_downloadDatas.Count > 0)
        {
            m_loadingPopup = UtilityGUI.ShowLoadingPopup(m_parentLevel, this);
        }

        // Iterates backwards so RemoveAt does not skip entries; progress 1 marks a finished
        // download, which also triggers ReplaceGhost.
        for (int i = m_downloadDatas.Count - 1; i >= 0; i--)
        {
            if (m_downloadDatas[i].ReplayDataDownloadProgress == 1)
            {
                if (m_selectedBtn == m_downloadBtns[i])
                {
                    UpdateButton(m_downloadBtns[i], true);
                }
                m_downloadBtns.RemoveAt(i);
                m_downloadDatas.RemoveAt(i);
                m_parentLevel.ReplaceGhost();
            }
        }
    }

    protected override string ButtonStyle
    {
        get { return "v3_btn_toggle_empty"; }
    }

    private void StartLoading()
    {
        UtilityGhost.RequestGhostData(m_parentLevel, () =>
        {
            // Check if any ghost download request failed.
            if (!string.IsNullOrEmpty(UtilityGhost.RequestGhostDataError))
            {
                // With more than one ghost still available the error is only shown and the list is
                // built; otherwise loading fails.
                if (UtilityGhost.AvailableGhosts.Length > 1)
                {
                    UtilityGUI.ShowErrorMessage("Could not update ghost list.\n" +
                        UtilityGhost.RequestGhostDataError);
                }
                else
                {
                    OnFailedToLoad(UtilityGhost.RequestGhostDataError);
                    return;
                }
            }

            // Starting at LOCAL means leading local ghosts get no header; each category change
            // adds a header row with a null function.
            GhostData.Category scoreCategory = GhostData.Category.LOCAL;
            var ghosts = UtilityGhost.AvailableGhosts;

            List<string> buttonStrings = new List<string>();
            List<GUIMyButton.ButtonFunction> buttonFunctions = new List<GUIMyButton.ButtonFunction>();

            for (int i = 0; i < ghosts.Length; i++)
            {
                // Build categories.
                if (scoreCategory != ghosts[i].ScoreCategory)
                {
                    buttonStrings.Add(GhostData.CategoryToString(ghosts[i].ScoreCategory));
                    buttonFunctions.Add(null);
                    scoreCategory = ghosts[i].ScoreCategory;
                }

                // Compute score string.
                string scoreString = ghosts[i].Name;
                // A score of -1 marks a ghost without data; race tables store milliseconds, so
                // 12345 becomes "12,345".
                if (ghosts[i].Score != -1)
                {
                    if (ghosts[i].TableName.EndsWith("Race"))
                    {
                        scoreString += "\n" + (ghosts[i].Score / 1000f).ToString("0.000").Replace(".", ",");
                    }
                    else
                    {
                        scoreString += "\n" + ghosts[i].Score;
                    }
                }
                else
                {
                    scoreString += "\nno ghost data yet";
                }

                buttonStrings.Add(scoreString);

                // Setup callback.
                int copyOfGhostIndex = i;
                buttonFunctions.Add(() =>
                {
                    UtilityGhost.SelectedGhostIndex = copyOfGhostIndex;
                    UpdateButton(m_selectedBtn, false);
                    GUIMyButton btn = m_listButtons[copyOfGhostIndex];
                    UpdateButton(btn, true);
                    m_selectedBtn = btn;

                    GhostData gd = UtilityGhost.AvailableGhosts[UtilityGhost.SelectedGhostIndex];
                    // Unfinished downloads are queued for Update to poll; finished ones replace
                    // the ghost immediately.
                    if (gd.ReplayDataDownloadProgress != 1)
                    {
                        gd.Download(m_parentLevel);

                        m_downloadBtns.Add(m_selectedBtn);
                        m_downloadDatas.Add(gd);
                    }
                    else
                    {
                        m_parentLevel.ReplaceGhost();
                    }
                });
            }

            OnLoaded(buttonStrings.ToArray(), buttonFunctions.ToArray());

            // Restores the earlier selection when its index is within the built buttons.
            if (UtilityGhost.SelectedGhostIndex >= 0 &&
                UtilityGhost.SelectedGhostIndex < m_listButtons.Count)
            {
                m_selectedBtn = m_listButtons[UtilityGhost.SelectedGhostIndex];
                UpdateButton(m_selectedBtn, true);
            }
        });
    }

    /// <summary>
    /// Selected buttons get the checked style, doubled colour and are made inactive so they cannot
    /// be clicked again; null buttons are ignored.
    /// </summary>
    private static void UpdateButton(GUIMyButton p_button, bool p_isSelected)
    {
        if (p_button != null)
        {
            if (p_isSelected)
            {
                p_button.style = "v3_btn_toggle_checked";
                p_button.color = Color.white * 2.0f;
                p_button.isActive = false;
            }
            else
            {
                p_button.style = "v3_btn_toggle_empty";
                p_button.color = Color.white;
                p_button.isActive = true;
            }
        }
    }
}

/// <summary>
/// Lists highscore entries that have a matching ghost as replay buttons.
/// </summary>
public class GUIWindowSetReplayPopup : GUIWindowNameListPopupBase
{
    private GUILevelBase m_parentLevel;
    private GUIWindowHighscoresPopup m_highscoresPopup;
    private string[] m_scoresDataSplit;

    public GUIWindowSetReplayPopup(GUILevelBase p_parent, GUIWindowHighscoresPopup p_parentWindow, string[] p_scoresDataSplit) :
        base(p_parent, p_parentWindow, "TOP 10 Replays", GUIWindowPopupCircleButtons.ButtonType.CLOSE)
    {
        m_highscoresPopup = p_parentWindow;
        m_parentLevel = p_parent;
        m_scoresDataSplit = p_scoresDataSplit;

        CreateUI();
    }

    protected override string ButtonStyle
    {
        get { return "v3_btn_replay"; }
    }

    private void CreateUI()
    {
        List<string> buttonStrings = new List<string>();
        List<GUIMyButton.ButtonFunction> buttonFunctions = new List<GUIMyButton.ButtonFunction>();

        int rank = 0;
        // Expects alternating name and score entries, so the array needs an even length or i + 1
        // goes out of range.
        for (int i = 0; i < m_scoresDataSplit.Length; i += 2)
        {
            // rank advances for every pair, including skipped ones, so positions stay aligned with
            // the highscore table.
            string rankStr = UtilityGUI.FormatRank(rank.ToString());
            string name = m_scoresDataSplit[i];
            string score = m_scoresDataSplit[i + 1];

            // Compute score string.
            int scoreNum;
            // Scores that do not parse are skipped; non-trick levels show milliseconds as seconds,
            // trick levels use the big-number format.
            if (int.TryParse(score, out scoreNum))
            {
                if (!GUILevelBase.InstanceLevelBase.IsTrickLevel)
                {
                    score = (scoreNum / 1000f).ToString("0.000").Replace(".", ",");
                }
                else
                {
                    score = UtilityGUI.FormatBigNumber(scoreNum);
                }

                GhostData gd = UtilityGhost.GetGhost(name, scoreNum);

                // Only entries with a known ghost get a button.
                if (gd != null)
                {
                    buttonStrings.Add(name + "\n" + rankStr + "   " + score);
                    buttonFunctions.Add(() =>
                    {
                        // Starts the download, hands the ghost to the highscores popup, then
                        // closes this list.
                        gd.Download(m_parentLevel);
                        m_highscoresPopup.SetGhostToRun(gd);
                        Close();
                    });
                }
            }

            rank++;
        }


        OnLoaded(buttonStrings.ToArray(), buttonFunctions.ToArray());
    }
}
