/*
 * Normal single-player result. On top of the score and XP boxes from the base, it draws the three
 * medals: a large gold one in the centre and smaller bronze and silver ones on either side. A
 * "+XP" label is added over each medal newly earned in this run. Without achievements no medals
 * are shown and an error is logged.
 */
using UnityEngine;
using Rewired;

public class GUIWindowLevelEndPopupSingle : GUIWindowLevelEndPopupBaseSingle
{
    public GUIWindowLevelEndPopupSingle(GUILevelBase p_parent, int p_levelXP, GUILevelAchievements p_levelAchievements, 
                                        string p_score, string p_scoreSmallText,
                                        string p_levelSummary, bool p_isNewRecord, bool p_isReplayable)
        : base(p_parent, p_levelAchievements, "Completed", p_levelXP, p_score, p_scoreSmallText, p_levelSummary, p_isNewRecord, 
               p_isReplayable ? new GUIWindowPopupCircleButtons.ButtonType[] { GUIWindowPopupCircleButtons.ButtonType.REPLAY, GUIWindowPopupCircleButtons.ButtonType.RESTART, GUIWindowPopupCircleButtons.ButtonType.PLAY } : 
                                new GUIWindowPopupCircleButtons.ButtonType[] { GUIWindowPopupCircleButtons.ButtonType.RESTART, GUIWindowPopupCircleButtons.ButtonType.PLAY })
    {
        if (p_levelAchievements != null)
        {
            Rect medalRect = new Rect(MyConst.Rects.LEVEL_END_SINGLE);

            medalRect.yMin += 49f;
            // The gold medal is a square 25% of the popup height, centred horizontally and 49
            // below the top.
            medalRect.height = 0.25f * MyConst.Rects.LEVEL_END_SINGLE.height;
            medalRect.width = medalRect.height;
            medalRect.x = MyConst.Rects.LEVEL_END_SINGLE.center.x - 0.5f * medalRect.width;

            Rect medalRect2 = new Rect(medalRect);
            medalRect2.width *= 0.75f;
            medalRect2.height *= 0.75f;

            // The side medals are 75% size. Their centres sit half a gold plus half a side medal
            // away, so their inner edges touch the gold's edges, and 33% of their height lower.
            // For example, a popup height of 400 gives a 100 gold medal, 75 side medals and an
            // offset of (87.5, 24.75).
            Vector2 o = new Vector2(medalRect.width * 0.5f + medalRect2.width * 0.50f,
                                    0.33f * medalRect2.height);
            medalRect2.center = medalRect.center + o;

            Rect medalRect1 = new Rect(medalRect);
            medalRect1.width *= 0.75f;
            medalRect1.height *= 0.75f;
            medalRect1.center = medalRect.center + new Vector2(-o.x, o.y);

            AddElement(new GUIMyMedal(medalRect1, -15f, p_levelAchievements.GuiType, p_levelAchievements.IsBronzeMedal, 0f));
            // The XP label appears only on medals new in this run, using the reward amounts from
            // UtilityRPG.
            if (p_levelAchievements.IsNewBronzeMedal) AddElement(new GUIMyText(medalRect1, "+" + UtilityRPG.XPforBronze + "XP", "v3_medal_xp"));
            AddElement(new GUIMyMedal(medalRect2, +15f, p_levelAchievements.GuiType, p_levelAchievements.IsSilverMedal, 0.50f));
            if (p_levelAchievements.IsNewSilverMedal) AddElement(new GUIMyText(medalRect2, "+" + UtilityRPG.XPforSilver + "XP", "v3_medal_xp"));
            AddElement(new GUIMyMedal(medalRect, 0f, p_levelAchievements.GuiType, p_levelAchievements.IsGoldMedal, 1.35f, p_levelAchievements.IsGoldMedal));
            if (p_levelAchievements.IsNewGoldMedal) AddElement(new GUIMyText(medalRect, "+" + UtilityRPG.XPforGold + "XP", "v3_medal_xp"));
        }
        else
        {
            Debug.LogError("GUIWindowLevelEndPopup: level achievements are null!");
        }
    }
}
