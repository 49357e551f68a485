using System;
using UnityEngine;

public abstract class GUILevelEndBaseSubmitScore : GUILevelEndBase
{
    protected bool m_isNewRecord = false;

    private int m_submitScore = -1;

    public GUILevelEndBaseSubmitScore(GUILevelBase p_GUILevel)
        : base(p_GUILevel)
    {
    }

    protected virtual void ShowHighscoreTable()
    {
        m_GUILevelBase.LevelWindow.SetPopup(new GUIWindowHighscoresPopup(m_GUILevelBase, m_GUILevelBase.LevelWindow, m_GUILevelBase.GetHighscoresTableName(), m_isNewRecord, m_submitScore));
    }

    protected virtual void SubmitScore(int p_submitScore, Action p_onScoreSubmitted)
    {
        m_submitScore = p_submitScore;

        string highscoresTableName = m_GUILevelBase.GetHighscoresTableName();

        bool isSubmittingOnline = false;

        if (m_GUILevelBase.IsLevelFileHashValid)
        {
            // if we are logged in submit the score and the replay
            if (WebDatabase.IsNamePassLogin || WebDatabase.IsFacebookLogin)
            {
                isSubmittingOnline = true;

                GUIMyWindowPopupBase waitPopup = UtilityGUI.ShowLoadingPopup(m_GUILevelBase, m_GUILevelBase.LevelWindow);
                WebDatabase.SubmitScore(m_GUILevelBase, m_submitScore, highscoresTableName, delegate(string p_serverAnswer)
                {
                    waitPopup.Close();

                    bool showError = false;
                    if (p_serverAnswer == null)
                    {
                        // show connection fail error
                        UtilityGUI.ShowErrorMessage("Could not submit highscores!\nPlease check your internet connection!");
                    }
                    else if (p_serverAnswer == WebDatabase.ResultCodes.NEW_RECORD)
                    {
                        // if the score was not 0
                        if (m_submitScore != 0)
                        {
                            m_isNewRecord = true;
                        }
                    }
                    else if (p_serverAnswer != "OK")
                    {
                        showError = true;
                        UtilityGUI.ShowErrorMessage("Could not submit highscores!\nRejected by server...\n" + p_serverAnswer);
                    }

                    if (showError == false)
                    {
                        // if we can save the replay
                        if (m_GUILevelBase.IsReplayable)
                        {
                            // submit the replay
                            UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
                            UnityEngine.Object.DontDestroyOnLoad(worker.gameObject);

                            WebDatabase.SubmitReplay(worker, highscoresTableName, PlayerReplay.SaveToString(), m_submitScore, delegate(string pServerAnswer)
                            {
                                UnityEngine.Object.Destroy(worker.gameObject);

                                if (WebDatabase.ResultCodes.IsAnyError(pServerAnswer))
                                {
                                    if (pServerAnswer == null)
                                    {
                                        // show connection fail error
                                        UtilityGUI.ShowErrorMessage("Could not submit replay!\nPlease check your internet connection!");
                                    }
                                    else
                                    {
                                        // show server error
                                        UtilityGUI.ShowErrorMessage("Sorry!\nServer error!\n" + pServerAnswer);
                                    }
                                }
                                else
                                {
                                    // new score is submitted so in case we have this replay downloaded
                                    // we don't have it now as the newest replay is the one we just uploaded
                                    UtilityGhost.ResetDownloadedList();
                                }
                            });
                        }
                    }

                    // do we have any other work after servers answers
                    if (p_onScoreSubmitted != null)
                    {
                        p_onScoreSubmitted();
                    }
                });
            }
            else // if we are offline report that the player is not logged in
            {
                WebDatabase.ReportPlayOffline(m_GUILevelBase, highscoresTableName, delegate(string p_serverAnswer)
                {
                    if (p_serverAnswer != null && p_serverAnswer != "OK")
                    {
                        UtilityGUI.ShowErrorMessage("Could not report offline play!\nRejected by server...\n" + p_serverAnswer);
                    }
                });
            }
        }

        if (!isSubmittingOnline)
        {
            // check is this a new highscore
            if (IsBetterLocalScore(highscoresTableName, m_submitScore))
            {
                m_isNewRecord = true;
            }

            // continue with the pop-ups
            if (p_onScoreSubmitted != null)
            {
                p_onScoreSubmitted();
            }
        }

        // save the highscores locally no matter if we are offline
        if (m_GUILevelBase.IsLevelFileHashValid)
        {
            if (IsBetterLocalScore(highscoresTableName, m_submitScore))
            {
                // save the highscore locally
                InsertLocalScore(highscoresTableName, m_submitScore, 0);

                // also save the highscore replay
                if (m_GUILevelBase.IsReplayable)
                {
                    DB.SetString(DBVars.LocalReplay(highscoresTableName), PlayerReplay.SaveToString());
                }
            }
            else
            {
                // check other local scores and save it if we need to
                for (int i = 1; i < 10; i++)
                {
                    int localScore = DB.GetInt(DBVars.LocalScore(highscoresTableName, i));

                    if (localScore == m_submitScore)
                    {
                        break;
                    }
                    else if (m_GUILevelBase.IsBetterScore(localScore, m_submitScore))
                    {
                        InsertLocalScore(highscoresTableName, m_submitScore, i);
                        break;
                    }
                }
            }
        }

        // increment the finished levels
        DB.SetInt(DBVars.FinishedLevelCount, DB.GetInt(DBVars.FinishedLevelCount) + 1);
    }

    protected void OnLevelEndPopupClose()
    {
        // first check for the character unlock and show the pop-up if any
        GUIMyWindowPopupBase popup = UtilityGUI.CheckForCharacterUnlocksAndShowPopup(m_GUILevelBase, m_GUILevelBase.LevelWindow);
        if (popup == null)
        {
            // The level complete popup is closed so
            // remove this method from the OnPopupClose
            m_GUILevelBase.LevelWindow.OnPopupClose -= this.OnLevelEndPopupClose;

            ShowHighscoreTable();
        }
    }

    protected void OnLevelEndPopupInvalidHashClose()
    {
        // The level complete popup is closed so
        // remove this method from the OnPopupClose
        m_GUILevelBase.LevelWindow.OnPopupClose -= this.OnLevelEndPopupInvalidHashClose;

        // enable the level window
        m_GUILevelBase.LevelWindow.IsEnabled = true;

        UtilityGUI.ShowInfoPopupBig(m_GUILevelBase.LevelWindow, "Modified Level", MyConst.Messages.INVALID_LEVEL_HASH_LONG);
    }

    private bool IsBetterLocalScore(string pHighscoresTableName, int pNewScore)
    {
        // insert if the highscore is not set or we are better
        int topLocalScore = DB.GetInt(DBVars.LocalScore(pHighscoresTableName, 0));
        if (m_GUILevelBase.IsBetterScore(topLocalScore, pNewScore))
        {
            return true;
        }

        return false;
    }

    private void InsertLocalScore(string pHighscoresTableName, int pScore, int pIndex)
    {
        int lastScore = DB.GetInt(DBVars.LocalScore(pHighscoresTableName, pIndex));
        DB.SetInt(DBVars.LocalScore(pHighscoresTableName, pIndex), pScore);

        // insert the new high score and push old highscores down
        for (int index = pIndex + 1; index < 10; index++)
        {
            int currScore = DB.GetInt(DBVars.LocalScore(pHighscoresTableName, index));

            // if nothing was set for the var, we set it to -1
            if (lastScore == -1)
            {
                break;
            }
            else
            {
                DB.SetInt(DBVars.LocalScore(pHighscoresTableName, index), lastScore);
                lastScore = currScore;
            }
        }
    }
}
