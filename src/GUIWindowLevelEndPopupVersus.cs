using UnityEngine;
using Rewired;

public class GUIWindowLevelEndPopupVersus : GUIWindowLevelEndPopupBaseSplitScreen
{
    public GUIWindowLevelEndPopupVersus(GUILevelBase p_parent, int[] p_levelXPs, GUILevelAchievements[] p_levelAchievements, string[] p_scores, string[] p_scoreSmallTexts, string[] p_levelSummaries)
        : base(p_parent, MyConst.Rects.LEVEL_END_VERSUS, p_levelAchievements)
    {
        float scoreBoxIconSize = 0.185f * MyConst.Rects.LEVEL_END_VERSUS.height;

        string scoreIconStyle = (p_levelAchievements == null || p_levelAchievements.Length == 0 || DatabaseHelper.IsTrickLevel(p_levelAchievements[0].GuiType)) ? "v3_btn_star" : "v3_btn_clock";

        int winnerLevelIdx = 0;
        int winnerXP = -1;
        for (int i = 0; i < p_levelXPs.Length; ++i)
        {
            if (winnerXP < p_levelXPs[i])
            {
                winnerXP = p_levelXPs[i];
                winnerLevelIdx = i;
            }
        }

        Rect winnerRect = new Rect(MyConst.Rects.LEVEL_END_VERSUS);
        winnerRect.xMin += 20f;
        winnerRect.xMax -= 20f;
        winnerRect.yMin += 49f;
        winnerRect.height = 50f;
        AddElement(new GUIMyText(winnerRect, "<color=#d03c01ff><size=40>Player " + (winnerLevelIdx + 1) + " won!</size></color>", "label"));
        AddCommonUI(MyConst.Rects.LEVEL_END_VERSUS, scoreBoxIconSize, scoreIconStyle, winnerRect.yMax + 30f, p_levelAchievements, p_levelXPs, p_scores, p_scoreSmallTexts, p_levelSummaries);
    }
}
