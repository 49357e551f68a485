using UnityEngine;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Class with helper methods for Splitscreen.
/// </summary>
public static class UtilitySplitScreen
{
    /// <summary>
    /// Detects if any player is still alive.
    /// </summary>
    /// <param name="p_players"></param>
    /// <param name="r_isPlayerAlive"></param>
    /// <param name="r_isAllFinished"></param>
	public static void IsAnyPlayerAliveAndAllPlayersFinished(PlayerController[] p_players, ref bool r_isPlayerAlive, ref bool r_isAllFinished)
	{
		for (int i = 0; i < p_players.Length; i++)
		{
			if (p_players[i] != null)
			{
                if (p_players[i].State != PlayerState.Dead)
                {
                    r_isPlayerAlive = true;

                    r_isAllFinished = r_isAllFinished && p_players[i].State == PlayerState.LevelEnd;
                }
			}
		}
	}

    /// <summary>
    /// Show popup over single screen part. Draws only centered message.
    /// </summary>
    /// <param name="p_window"></param>
    /// <param name="p_playerIndex"></param>
    /// <param name="p_activePlayersCount"></param>
    /// <param name="p_header"></param>
    /// <param name="p_message"></param>
    /// <returns>text, that you can change later</returns>
    public static GUIMyText ShowSingleScreenPopup(GUIMyWindowBase p_window, EPlayers p_playerIndex, int p_activePlayersCount, string p_header, string p_message)
    {
        Rect rect = GetSingleScreenMessageRect(p_playerIndex, p_activePlayersCount);

        GUIMyText guiPopupMessage = null;
        if (p_message != null)
        {
            guiPopupMessage = new GUIMyText(rect, p_message, "v3_popup_text_big_fail");
        }

        // show popup
        GUIWindowPopupCircleButtons window;
        window = new GUIWindowPopupCircleButtons(p_window.SoundHandler, // use shell sound handler
                                                                rect,
                                                                p_header,
                                                                guiPopupMessage);

        // move message down
        if (guiPopupMessage != null)
        {
            guiPopupMessage.rect.y += 23.75f;
        }

        // add popup to shell
        p_window.AddChildWindow(window);

        return guiPopupMessage;
    }

    /// <summary>
    /// Returns Rect for message box for given player. Scaled 0.5 by height.
    /// </summary>
    /// <param name="p_playerIndex"></param>
    /// <param name="p_activePlayersCount"></param>
    /// <returns></returns>
    public static Rect GetSingleScreenMessageRect(EPlayers p_playerIndex, int p_activePlayersCount)
    {
        Rect rect = new Rect(MyConst.MF_POPUP_BIG_RECT);

        // y alignment
        if (p_playerIndex == EPlayers.A || p_playerIndex == EPlayers.C)
        {
            rect.center = new Vector2(rect.center.x, MyConst.SCREEN_HEIGHT * 0.35f);
        }
        else
        {
            rect.center = new Vector2(rect.center.x, MyConst.SCREEN_HEIGHT * 0.85f);
        }

        // x alignment
        if (p_activePlayersCount > 2)
        {
            if (p_playerIndex == EPlayers.A || p_playerIndex == EPlayers.B)
            {
                if (p_playerIndex == EPlayers.B && p_activePlayersCount < 4)
                {
                    // don't do anything
                }
                else
                {
                    rect.center = new Vector2(MyConst.SCREEN_WIDTH * 0.25f, rect.center.y);
                }
            }
            else
            {
                rect.center = new Vector2(MyConst.SCREEN_WIDTH * 0.75f, rect.center.y);
            }
        }

        return rect;
    }

    /// <summary>
    /// Reward race level players with XPs. Call once!
    /// </summary>
    /// <param name="r_levelXPs"></param>
    public static void RewardRaceLevelXPs(ref int[] r_levelXPs, float[] p_finishTimes, GUILevelBase p_GUILevel)
    {
        if (r_levelXPs == null)
        {
            // reward players
            r_levelXPs = new int[p_finishTimes.Length];
            if (p_GUILevel.IsLevelFileHashValid)
            {
                for (int i = 0; i < r_levelXPs.Length; i++)
                {
                    // players which have not finished with value -1f
                    if (p_finishTimes[i] != -1f)
                    {
                        float tRestTime = Mathf.Max(0, p_GUILevel.LevelTime - p_finishTimes[i]);

                        r_levelXPs[i] = 100 + Mathf.FloorToInt(tRestTime * 5);

                        PlayerLevel.RewardXP(r_levelXPs[i]);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("UtilitySplitScreen: RewardLevelXPs: was called multiple times!");
        }
    }

    /// <summary>
    /// Reward trick level players with XPs. Call once!
    /// </summary>
    /// <param name="r_levelXPs"></param>
    public static void RewardTrickLevelXPs(ref int[] r_levelXPs, ObscuredFloat[] p_finishTimes, ObscuredInt[] p_scores, GUILevelBase p_GUILevel)
    {
        if (r_levelXPs == null)
        {
            // reward players
            r_levelXPs = new int[p_finishTimes.Length];
            if (p_GUILevel.IsLevelFileHashValid)
            {
                for (int i = 0; i < r_levelXPs.Length; i++)
                {
                    // players which have not finished with value -1f
                    if ((float) p_finishTimes[i] != -1f)
                    {
                        int tScoreWithTimeBonus = GUITrickBase.GetScoreWithTimeBonus(p_finishTimes[i], p_GUILevel.LevelTime, p_scores[i]);

                        r_levelXPs[i] = 50 + UtilityRPG.ScoreToXP(tScoreWithTimeBonus);

                        PlayerLevel.RewardXP(r_levelXPs[i]);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("UtilitySplitScreen: RewardLevelXPs: was called multiple times!");
        }
    }

    /// <summary>
    /// Create achievement logic for each race player.
    /// </summary>
    /// <param name="p_levelAchievements"></param>
    /// <param name="p_finishTimes"></param>
    /// <returns></returns>
    public static GUILevelAchievements[] GetRaceLevelAchievements(GUILevelAchievements p_levelAchievements, float[] p_finishTimes)
    {
        GUILevelAchievements[] levelAchievements = new GUILevelAchievements[p_finishTimes.Length];

        for (int i = 0; i < p_finishTimes.Length; i++)
        {
            levelAchievements[i] = new GUILevelAchievements(p_levelAchievements.LevelName, delegate(GUILevelAchievements p_achievements)
            {
                // no callback
            });

            levelAchievements[i].BeforeLoadLevel(p_levelAchievements.GuiType);
            levelAchievements[i].StartLevel(p_levelAchievements.GoldTime, p_levelAchievements.GoldScore);
            levelAchievements[i].IsLevelFinished = true;

            levelAchievements[i].Time = p_finishTimes[i];

            levelAchievements[i].EndLevel();
        }

        return levelAchievements;
    }

    /// <summary>
    /// Create achievement logic for each trick player.
    /// </summary>
    /// <param name="p_levelAchievements"></param>
    /// <param name="p_levelTime"></param>
    /// <param name="p_finishTimes"></param>
    /// <returns></returns>
    public static GUILevelAchievements[] GetTrickLevelAchievements(GUILevelAchievements p_levelAchievements, float p_levelTime, ObscuredFloat[] p_finishTimes, ObscuredInt[] p_scores)
    {
        GUILevelAchievements[] levelAchievements = new GUILevelAchievements[p_finishTimes.Length];

        for (int i = 0; i < p_finishTimes.Length; i++)
        {
            levelAchievements[i] = new GUILevelAchievements(p_levelAchievements.LevelName, delegate(GUILevelAchievements p_achievements)
            {
                // no callback
            });

            levelAchievements[i].BeforeLoadLevel(p_levelAchievements.GuiType);
            levelAchievements[i].StartLevel(p_levelAchievements.GoldTime, p_levelAchievements.GoldScore);
            levelAchievements[i].IsLevelFinished = true;
            levelAchievements[i].Time = p_finishTimes[i];

            levelAchievements[i].ScoreWithoutTimeBonus = p_scores[i];
            levelAchievements[i].Score = p_finishTimes[i] != -1f ? GUITrickBase.GetScoreWithTimeBonus(p_finishTimes[i], p_levelTime, p_scores[i]) : 0;

            levelAchievements[i].EndLevel();
        }

        return levelAchievements;
    }
}
