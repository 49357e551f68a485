/*
 * Shows the single-player layout under a "Preview" header and replaces its mission text with the
 * invalid-hash message. REPLAY is offered only when p_isReplayable is true. Unlike the normal
 * single-player result, it adds no medal row.
 */
using UnityEngine;
using Rewired;

public class GUIWindowLevelEndPopupInvalidHash : GUIWindowLevelEndPopupBaseSingle
{
    public GUIWindowLevelEndPopupInvalidHash(GUILevelBase p_parent, int p_levelXP, GUILevelAchievements p_levelAchievements, string p_score, string p_scoreSmallText, string p_levelSummary,
                                             bool p_isNewRecord, bool p_isReplayable)
        : base(p_parent, p_levelAchievements, "<color=#d03c01ff>Preview</color>", p_levelXP, p_score, p_scoreSmallText, p_levelSummary, p_isNewRecord,
               p_isReplayable ? new GUIWindowPopupCircleButtons.ButtonType[] { GUIWindowPopupCircleButtons.ButtonType.REPLAY, GUIWindowPopupCircleButtons.ButtonType.RESTART, GUIWindowPopupCircleButtons.ButtonType.PLAY } :
                                new GUIWindowPopupCircleButtons.ButtonType[] { GUIWindowPopupCircleButtons.ButtonType.RESTART, GUIWindowPopupCircleButtons.ButtonType.PLAY })
    {
        mMissionText.text = MyConst.Messages.INVALID_LEVEL_HASH_LONG;
    }
}
