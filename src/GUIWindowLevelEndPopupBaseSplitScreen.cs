/*
 * Shared base for the coop and versus results. It offers only RESTART and PLAY, so the replay
 * handler is never wired, and the first player's achievements drive the target strip in the base.
 * AddCommonUI lays out a two-by-two grid of per-player score boxes with player labels and medals.
 * It then adds one experience box spanning both columns that shows the sum of all players' XP.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class GUIWindowLevelEndPopupBaseSplitScreen : GUIWindowLevelEndPopupBase
{
    public GUIWindowLevelEndPopupBaseSplitScreen(GUILevelBase p_parent, Rect p_rect, GUILevelAchievements[] p_levelAchievements)
        : base(p_parent, p_rect, (p_levelAchievements != null && p_levelAchievements.Length > 0) ? p_levelAchievements[0] : null, "Completed", 
               new GUIWindowPopupCircleButtons.ButtonType[] { GUIWindowPopupCircleButtons.ButtonType.RESTART, GUIWindowPopupCircleButtons.ButtonType.PLAY })
    {
    }

    /// <summary>
    /// p_scoreSmallTexts and p_levelSummaries need at least as many entries as p_scores. Each entry
    /// of p_scores is rewritten in place with a size tag, so the caller's array changes.
    /// </summary>
    protected void AddCommonUI(Rect p_rect, float iconSize, string scoreIconStyle, 
                               float p_commonUIStartY, GUILevelAchievements[] p_levelAchievements, int[] p_levelXPs, string[] p_scores, string[] p_scoreSmallTexts, string[] p_levelSummaries)
    {
        Rect scoreBox = new Rect(p_rect);
        scoreBox.yMin = p_commonUIStartY;
        scoreBox.height = iconSize * 0.6976744f;
        // The two columns share the width minus 60, with a 17 left margin and 20 between them.
        scoreBox.width = (scoreBox.width - 60f) * 0.5f;
        scoreBox.x += 17f;

        List<GUIMyMedal> medals = new List<GUIMyMedal>();
        for (int i = 0; i < p_scores.Length; ++i)
        {
            p_scores[i] = "<size=27>" + p_scores[i] + "</size>";

            Rect r = new Rect(scoreBox);
            // Index 0 is top-left, 1 bottom-left, 2 top-right and 3 bottom-right. The lower row
            // sits one icon size plus 40 below the upper one.
            if (i == 2 || i == 3) r.x += r.width + 20f;
            if (i == 1 || i == 3) r.y += iconSize + 40f;
            r.xMin += iconSize * 0.5f;
            Rect scoreIconRect = AddScoreElement(r, iconSize, p_scores[i], p_scoreSmallTexts[i], p_levelSummaries[i], "v3_score_level_end_box", scoreIconStyle);

            // The player label sits right under the box and starts 30% of the way into the icon.
            Rect playerNrRect = new Rect(r);
            playerNrRect.y = playerNrRect.yMax;
            playerNrRect.height = 30f;
            playerNrRect.xMin = scoreIconRect.xMax - scoreIconRect.width * 0.3f;
            AddElement(new GUIMyText(playerNrRect, "<color=#d03c01ff><size=23>Player " + (i + 1) + "</size></color>", "label"));

            if (p_levelAchievements != null && i < p_levelAchievements.Length)
            {
                // Three 30-square medal slots sit above the box, starting at the icon's right edge
                // with 5 between them. Gold is nearest the icon, then silver, then bronze.
                Rect medalRect = new Rect(r);
                medalRect.height = 30f;
                medalRect.y = medalRect.yMin - medalRect.height;
                medalRect.width = medalRect.height;
                medalRect.x = scoreIconRect.xMax;
                Rect medalRect2 = new Rect(medalRect);
                medalRect2.x += medalRect2.width + 5f;
                Rect medalRect3 = new Rect(medalRect2);
                medalRect3.x += medalRect3.width + 5f;
                // Medals are collected here and only added after the experience box, so they come
                // last in element order.
                medals.Add(new GUIMyMedal(medalRect3, 0f, p_levelAchievements[i].GuiType, p_levelAchievements[i].IsBronzeMedal, 0f));
                medals.Add(new GUIMyMedal(medalRect2, 0f, p_levelAchievements[i].GuiType, p_levelAchievements[i].IsSilverMedal, 0.5f));
                medals.Add(new GUIMyMedal(medalRect, 0f, p_levelAchievements[i].GuiType, p_levelAchievements[i].IsGoldMedal, 1.35f, p_levelAchievements[i].IsGoldMedal));
            }
            else
            {
                // A player without achievements gets no medals, but the score box and label are
                // still shown.
                Debug.LogError("GUIWindowLevelEndPopupVersus: level achievements are null!");
            }
        }

        Rect levelXPRect = new Rect(scoreBox);
        levelXPRect.width = levelXPRect.width * 2f + 20f;
        levelXPRect.y = p_rect.yMax - 47.5f + 5f - 48f - levelXPRect.height - iconSize * 0.3f;
        levelXPRect.xMin += iconSize * 0.5f;
        int xpSum = 0;
        string xpTooltip = string.Empty;
        // Sums the XP and builds the tooltip. For example, XPs {100, 250} give 350 and "100 + 250
        // =". An empty array gives 0 and an empty tooltip.
        for (int i = 0; i < p_levelXPs.Length; ++i)
        {
            xpSum += p_levelXPs[i];

            xpTooltip += p_levelXPs[i];
            xpTooltip += i == p_levelXPs.Length - 1 ? " =" : " + ";
        }
        AddScoreElement(levelXPRect, iconSize, "<size=27>" + UtilityGUI.FormatBigNumber(xpSum) + "</size>", "<color=#294766ff>" + xpTooltip + "</color>", null, "v3_level_and_xp", "v3_btn_xp");

        for (int i = 0; i < medals.Count; ++i)
        {
            AddElement(medals[i]);
        }
    }
}
