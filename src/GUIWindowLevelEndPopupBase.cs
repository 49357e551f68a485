/*
 * Builds the end-of-level popup that single, coop and versus results share. The constructor can
 * lay out a strip of bronze, silver and gold targets near the bottom, and it wires the replay and
 * restart buttons. Subclasses then add their score boxes through AddScoreElement. Update polls the
 * Rewired menu buttons each frame. It checks the static frame number in
 * GUIMyWindowPopupBtnActionBase so that only one popup acts on a given press in a frame. Replay
 * keeps the popup open and hands a new player ghost to PlayerReplay.
 */
using UnityEngine;
using Rewired;

public abstract class GUIWindowLevelEndPopupBase : GUIWindowPopupCircleButtons
{
    protected GUILevelBase m_parentLevel;

    public GUIWindowLevelEndPopupBase(GUILevelBase p_parent, Rect p_rect, GUILevelAchievements p_levelAchievements, string p_header,
                                      GUIWindowPopupCircleButtons.ButtonType[] p_buttons)
        : base(p_parent, new Rect(p_rect), p_header, null, p_buttons, GUIMyBoxWithHeading.Size.BIG)
    {
        // Update keeps this reference so it can restart the level and play the click sound through
        // the parent.
        m_parentLevel = p_parent;

        if (p_levelAchievements != null)
        {
            // The strip is inset 20 on each side, ends 52.5 above the popup bottom and is 48 tall.
            // Each target icon is therefore (48 - 10) * 0.5 = 19 square.
            Rect rect = new Rect(p_rect);

            rect.xMin += 20f;
            rect.xMax -= 20f;
            rect.yMax -= 52.5f;
            rect.yMin = rect.yMax - 48f;

            // Trick levels show score targets with a star and other levels show time targets with
            // a clock. The same check decides below whether score or time text is used.
            Texture2D scoreIconTexture = DatabaseHelper.IsTrickLevel(p_levelAchievements.GuiType) ? MyConst.Textures.STAR_GOLD :
                                                                                                    MyConst.Textures.CLOCK_GOLD;

            Rect textRect = new Rect(rect);
            textRect.yMin += 5f;
            AddElement(new GUIMyBox(rect, string.Empty, "v3_box_inner"));

            Rect iconRect = new Rect(rect);
            iconRect.height = (iconRect.height - 10f) * 0.5f;
            iconRect.width = iconRect.height;
            iconRect.x += 10f;
            // Bronze has a single icon at the left edge, centred vertically in the strip.
            iconRect.center = new Vector2(iconRect.center.x, rect.center.y);
            AddElement(new GUIMyIcon(iconRect, scoreIconTexture));

            // Each target text runs from the right edge of its own icons to the left edge of the
            // next group's icons.
            textRect.xMin = iconRect.xMax;
            iconRect.x = rect.xMin + 0.345f * rect.width;
            iconRect.y = rect.yMin + 5f;
            // The silver group is two icons stacked at 34.5% of the strip width, the second one
            // icon height lower.
            AddElement(new GUIMyIcon(iconRect, scoreIconTexture));
            iconRect.y += iconRect.height;
            AddElement(new GUIMyIcon(iconRect, scoreIconTexture));
            textRect.xMax = iconRect.xMin;

            string scoreText = DatabaseHelper.IsTrickLevel(p_levelAchievements.GuiType) ? "<size=21>" + p_levelAchievements.BronzeScore.ToString() + "</size>" : UtilityGUI.FormatTimeString(p_levelAchievements.BronzeTime);
            AddElement(new GUIMyText(textRect, scoreText, "v3_label_middle_left"));

            textRect.xMin = iconRect.xMax;
            // The first gold icon sits at 63% of the width, on the lower row the silver group left
            // behind. The silver text ends where this icon starts.
            iconRect.x = rect.xMin + 0.63f * rect.width;
            AddElement(new GUIMyIcon(iconRect, scoreIconTexture));
            textRect.xMax = iconRect.xMin;
            scoreText = DatabaseHelper.IsTrickLevel(p_levelAchievements.GuiType) ? "<size=21>" + p_levelAchievements.SilverScore.ToString() + "</size>" : UtilityGUI.FormatTimeString(p_levelAchievements.SilverTime);
            AddElement(new GUIMyText(textRect, scoreText, "v3_label_middle_left"));

            iconRect.x += iconRect.width;
            textRect.xMin = iconRect.xMax;
            AddElement(new GUIMyIcon(iconRect, scoreIconTexture));

            // Moving back half a width and up one row puts the third gold icon centred above the
            // two lower ones, so the three form a pyramid.
            iconRect.x -= 0.5f * iconRect.width;
            iconRect.y -= iconRect.height;
            AddElement(new GUIMyIcon(iconRect, scoreIconTexture));
            textRect.xMax = rect.xMax;
            scoreText = DatabaseHelper.IsTrickLevel(p_levelAchievements.GuiType) ? "<size=21>" + p_levelAchievements.GoldScore.ToString() + "</size>" : UtilityGUI.FormatTimeString(p_levelAchievements.GoldTime);
            AddElement(new GUIMyText(textRect, scoreText, "v3_label_middle_left"));
        }

        // REPLAY is wired only when the caller put it in the button list, and the loop stops at
        // the first match. RESTART is wired in every case.
        for (int i = 0; i < p_buttons.Length; i++)
        {
            if (p_buttons[i] == GUIWindowPopupCircleButtons.ButtonType.REPLAY)
            {
                AddOnButtonFunction(GUIWindowPopupCircleButtons.ButtonType.REPLAY, Replay);
                break;
            }
        }
        AddOnButtonFunction(GUIWindowPopupCircleButtons.ButtonType.RESTART, p_parent.RestartLevel);
    }

    public override void Update()
    {
        base.Update();

        bool continueBtnPressed = false;
        bool restartBtnPressed = false;
        // A press that a popup already handled in this frame is not read again, so one press
        // cannot close this popup and also trigger another.
        if (GUIMyWindowPopupBtnActionBase.s_keyPressedFrameNum != Time.frameCount)
        {
            PlayerInputRewired.GetMenuButtons(out continueBtnPressed, out restartBtnPressed);
        }

        if (continueBtnPressed || restartBtnPressed)
        {
            GUIMyWindowPopupBtnActionBase.s_keyPressedFrameNum = Time.frameCount;

            // When both buttons report pressed, continue takes priority and the level is not
            // restarted.
            if (continueBtnPressed)
            {
                Close();
            }
            else
            {
                m_parentLevel.RestartLevel();
            }

            if (m_parentLevel.audio != null)
            {
                m_parentLevel.audio.PlayOneShot(MyConst.Sounds.BTN_CLICK, 0.5f);
            }
        }
    }

    protected void Replay()
    {
        // Resets the closed flag so the popup is not left closed by the replay button, then spawns
        // the ghost.
        m_isClosed = false;

        GameObject ghost = UtilityPlayer.InstantiatePlayerGhost();
        // A kinematic rigidbody is not moved by physics, so the ghost gets a collider while its
        // position is left to the replay.
        ghost.AddComponent<SphereCollider>();
        ghost.AddComponent<Rigidbody>().isKinematic = true;
        PlayerReplay.Replay(ghost);
    }

    /// <summary>
    /// Adds a score box with a square icon centred on the box's left edge and returns the icon
    /// rect, which callers use to place elements around it. For example, a box with xMin 300 and an
    /// icon size of 60 gives an icon spanning x 270 to 330, centred vertically on the box.
    /// </summary>
    protected Rect AddScoreElement(Rect p_scoreBoxRect, float p_iconSize, string p_scoreText, string p_scoreSmallText, string p_levelSummary, string p_scoreStyle, string p_iconStyle)
    {
        AddElement(new GUIMyBox(p_scoreBoxRect, p_scoreText, p_scoreStyle));

        // Place the icon to score text's left edge
        Rect scoreIconRect = new Rect(p_scoreBoxRect);
        scoreIconRect.yMin = p_scoreBoxRect.center.y - 0.5f * p_iconSize;
        scoreIconRect.xMin -= 0.5f * p_iconSize;
        scoreIconRect.width = p_iconSize;
        scoreIconRect.height = p_iconSize;
        AddElement(new GUIMyBox(scoreIconRect, string.Empty, p_iconStyle));

        // With a summary, two controls open the same "Score Details" popup: a help button
        // overlapping the box's top-right corner and an invisible button covering the icon and
        // box. A null or empty summary adds neither.
        if (string.IsNullOrEmpty(p_levelSummary) == false)
        {
            GUIMyButton.ButtonFunction showPopupFuntion = delegate { UtilityGUI.ShowInfoPopupBig(this, "Score Details", p_levelSummary); };
            float infoButtonSize = 44f;
            // With a size of 44, the help button sits 26.4 left of the box's right edge and 17.6
            // above its top.
            Rect helpButtonRect = new Rect(p_scoreBoxRect.xMax - 0.6f * infoButtonSize, p_scoreBoxRect.yMin - 0.4f * infoButtonSize, infoButtonSize, infoButtonSize);
            AddElement(new GUIMyButton(helpButtonRect, string.Empty, showPopupFuntion, true, "v3_btn_help"));

            Rect showPopupButtonRect = new Rect(scoreIconRect.xMin, scoreIconRect.yMin, p_scoreBoxRect.width + 0.5f * p_iconSize, scoreIconRect.height);
            AddElement(new GUIMyButton(showPopupButtonRect, string.Empty, showPopupFuntion, true, "v3_invisible"));
        }

        Rect scoreSmallTextRect = new Rect(p_scoreBoxRect);
        scoreSmallTextRect.xMin = scoreIconRect.xMax;
        // The small text starts at the icon's right edge, level with the box top. Its height is
        // 56% of the box height but never less than 44.
        scoreSmallTextRect.height = Mathf.Max(scoreSmallTextRect.height * 0.56f, 44f);
        AddElement(new GUIMyText(scoreSmallTextRect, "<size=21><color=#cf3c00ff>" + p_scoreSmallText + "</color></size>", "v3_label_middle_left"));

        return scoreIconRect;
    }
}
