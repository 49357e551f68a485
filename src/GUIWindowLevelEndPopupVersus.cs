/*
 * Versus result: picks the winning player and shows "Player N won!" under the header. The
 * per-player grid from AddCommonUI starts 30 below that text.
 */
using UnityEngine;
using Rewired;

public class GUIWindowLevelEndPopupVersus : GUIWindowLevelEndPopupBaseSplitScreen
{
    public GUIWindowLevelEndPopupVersus(GUILevelBase p_parent, int[] p_levelXPs, GUILevelAchievements[] p_levelAchievements, string[] p_scores, string[] p_scoreSmallTexts, string[] p_levelSummaries)
        : base(p_parent, MyConst.Rects.LEVEL_END_VERSUS, p_levelAchievements)
    {
        float scoreBoxIconSize = 0.185f * MyConst.Rects.LEVEL_END_VERSUS.height;

        string scoreIconStyle = (p_levelAchievements == null || p_levelAchievements.Length == 0 || DatabaseHelper.IsTrickLevel(p_levelAchievements[0].GuiType)) ? "v3_btn_star" : "v3_btn_clock";

        // the winner is the best finisher: highest score in trick, shortest time in race
        int winnerLevelIdx = 0;
        // A Time of -1 never wins and is replaced by any player who has a time. Among players with
        // times, only a strictly better one takes over, so a tie keeps the lower index. In a race,
        // times 42.5 and 39 pick player 2. In a trick level with scores 500 and 800 where player 2
        // has time -1, player 1 wins. If nobody has a time, player 1 is shown.
        for (int i = 1; p_levelAchievements != null && i < p_levelAchievements.Length; ++i)
        {
            GUILevelAchievements player = p_levelAchievements[i], winner = p_levelAchievements[winnerLevelIdx];
            if (player.Time != -1f && (winner.Time == -1f || (DatabaseHelper.IsTrickLevel(player.GuiType) ? player.Score > winner.Score : player.Time < winner.Time)))
            {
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
