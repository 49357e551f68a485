/*
 * Lays out the single-player result, with every box added through AddScoreElement. A score box is
 * centred at 41% of the popup height, an optional "new record" label sits above it, and an
 * experience box starts 20 below its icon. It also reserves an empty mission text between the
 * header and the score icon. Subclasses fill that text in after this constructor runs.
 */
using UnityEngine;
using Rewired;

public abstract class GUIWindowLevelEndPopupBaseSingle : GUIWindowLevelEndPopupBase
{
    private const float NEW_RECORD_ANIM_PERIOD = 0.25f;
    protected GUIMyText mMissionText;

    public GUIWindowLevelEndPopupBaseSingle(GUILevelBase p_parent, GUILevelAchievements p_levelAchievements, 
                                            string p_header, int p_xp, string p_score, string p_scoreSmallText, string p_levelSummary, bool p_isNewRecord,
                                            GUIWindowPopupCircleButtons.ButtonType[] p_buttons)
        : base(p_parent, MyConst.Rects.LEVEL_END_SINGLE, p_levelAchievements, p_header, p_buttons)
    {
        float iconSize = 0.215f * MyConst.Rects.LEVEL_END_SINGLE.height;
        // Without achievements the star style is used, the same as for trick levels.
        string scoreIconStyle = (p_levelAchievements == null || DatabaseHelper.IsTrickLevel(p_levelAchievements.GuiType)) ? "v3_btn_star" : "v3_btn_clock";

        Rect scoreBoxRect = new Rect(MyConst.Rects.LEVEL_END_SINGLE);
        scoreBoxRect.yMin += 0.41f * scoreBoxRect.height;
        scoreBoxRect.height = 0.15f * MyConst.Rects.LEVEL_END_SINGLE.height;
        scoreBoxRect.width *= 0.65f;
        scoreBoxRect.x = MyConst.Rects.LEVEL_END_SINGLE.center.x - scoreBoxRect.width * 0.5f;
        // AddScoreElement centres the icon on the box's left edge. Shifting xMin right by half an
        // icon therefore puts the icon's left edge where the centred 65%-wide box began.
        scoreBoxRect.xMin += iconSize * 0.5f;
        Rect scoreIconRect = AddScoreElement(scoreBoxRect, iconSize, p_score, p_scoreSmallText, p_levelSummary, "v3_score_level_end_box", scoreIconStyle);

        if (p_isNewRecord)
        {
            Rect newRecordTextRect = new Rect(scoreBoxRect);
            newRecordTextRect.xMin -= 0.5f * iconSize;
            newRecordTextRect.height = 36f;
            // The label is 36 tall, with 60% of its height above the score icon's top edge.
            newRecordTextRect.y = scoreIconRect.yMin - 0.6f * newRecordTextRect.height;
            AddElement(new GUIMyText(newRecordTextRect, "<color=#f9e484ff>new record</color>", "label"));
        }

        // This offset moves a copy of the score box so that it starts 20 below the score icon. For
        // example, an icon bottom of 420 and a box top of 400 give an offset of 40.
        float scorePositionOffset = scoreIconRect.yMax + 20f - scoreBoxRect.yMin;
        Rect levelXPRect = new Rect(scoreBoxRect);
        levelXPRect.y += scorePositionOffset;
        AddScoreElement(levelXPRect, iconSize, UtilityGUI.FormatBigNumber(p_xp), "<color=#294766ff>experience:</color>", null, "v3_level_and_xp", "v3_btn_xp");

        Rect missionRect = new Rect(MyConst.Rects.LEVEL_END_SINGLE);
        missionRect.xMin += 20f;
        missionRect.xMax -= 20f;
        missionRect.yMin += 49f;
        // The mission text fills the space from 49 below the top down to 10 above the score icon.
        // It starts empty and subclasses set it through mMissionText.
        missionRect.yMax = scoreIconRect.yMin - 10f;
        mMissionText = new GUIMyText(missionRect, string.Empty, "label");
        AddElement(mMissionText);
    }
}
