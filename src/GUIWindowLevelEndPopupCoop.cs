/*
 * Coop result: a wide combined-score box sits under the header, and the per-player grid from
 * AddCommonUI starts 40 below it. The combined box always has a fixed summary, so its help button
 * is always shown.
 */
using UnityEngine;
using Rewired;

public class GUIWindowLevelEndPopupCoop : GUIWindowLevelEndPopupBaseSplitScreen
{
    public GUIWindowLevelEndPopupCoop(GUILevelBase p_parent, int[] p_levelXPs, GUILevelAchievements[] p_levelAchievements, string p_combinedScoreString, string[] p_scores, string[] p_scoreSmallTexts, string[] p_levelSummaries)
        : base(p_parent, MyConst.Rects.LEVEL_END_COOP, p_levelAchievements)
    {
        // The combined box's icon is 19.5% of the popup height and the per-player icons are 17%.
        float coopScoreBoxIconSize = 0.195f * MyConst.Rects.LEVEL_END_COOP.height;
        float scoreBoxIconSize = 0.17f * MyConst.Rects.LEVEL_END_COOP.height;

        // The first player's level type decides star or clock for every box in the popup.
        string scoreIconStyle = (p_levelAchievements == null || p_levelAchievements.Length == 0 || DatabaseHelper.IsTrickLevel(p_levelAchievements[0].GuiType)) ? "v3_btn_star" : "v3_btn_clock";

        Rect r = new Rect(MyConst.Rects.LEVEL_END_COOP);
        r.xMin += 50f;
        r.xMax -= 50f;
        r.yMin += 49f;
        r.height = coopScoreBoxIconSize * 0.6976744f;
        r.xMin += coopScoreBoxIconSize * 0.5f;
        AddScoreElement(r, coopScoreBoxIconSize, p_combinedScoreString, "coop score:", "Coop score is the sum of all player scores.", "v3_score_level_end_box", scoreIconStyle);

        AddCommonUI(MyConst.Rects.LEVEL_END_COOP, scoreBoxIconSize, scoreIconStyle, r.yMax + 40f, p_levelAchievements, p_levelXPs, p_scores, p_scoreSmallTexts, p_levelSummaries);
    }
}
