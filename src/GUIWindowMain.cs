/*
 * Builds the title screen: a large centered play button with settings and how-to buttons below it,
 * credits and more-games buttons in the bottom corners, and a logo. The whole window slides up
 * from below on its first display. Play opens the level list once the first built-in level is
 * finished; before that it loads the first level straight into the game scene.
 */
using Rewired;

using UnityEngine;


public class GUIWindowMain : GUIMyWindowBase
{
    private GUIBase m_parent = null;

    public GUIWindowMain(GUIBase parent) : base(parent)
    {
        m_parent = parent;
        Rebuild();
    }

    /// <summary>
    /// Static progress of the slide-in from 0 to 1, so the animation plays once per session rather
    /// than once per window instance.
    /// </summary>
    private static float s_fadeInAnim = 0;

    public override void Rebuild()
    {
        base.Rebuild();

        ClearElements();

        float creditsPosX = 10f;

        float buttonPosY = MyConst.SCREEN_HEIGHT - 60 - 5;

        {
            float playBtnSize = 166.25f;
            // Settings and how-to sit side by side along the bottom, starting at (screen width -
            // 200) / 2, and play is centered just above them with a 5 gap.
            Rect smallBtnRect = new Rect((MyConst.SCREEN_WIDTH - 190f - 10f) * 0.5f, MyConst.SCREEN_HEIGHT - MyConst.BTN_SIZE_CIRCLE - 10, MyConst.BTN_SIZE_CIRCLE, MyConst.BTN_SIZE_CIRCLE);
            Rect playRect = new Rect((MyConst.SCREEN_WIDTH - playBtnSize) * 0.5f, smallBtnRect.yMin - playBtnSize - 5, playBtnSize, playBtnSize);
            AddElement(new GUIMyButton(playRect, "Play", OnPlayButtonClick, true, "v3_btn_play"));
            AddElement(new GUIMyButton(smallBtnRect, "Settings", OnSettingsButtonClick, true, "v3_btn_settings"));

            smallBtnRect.x += smallBtnRect.width + 10; //right
            AddElement(new GUIMyButton(smallBtnRect, "How To", OnControlsButtonClick, true, "v3_btn_help"));
        }

        Rect creditsRect = UtilityGUI.GetButtonRect(0, creditsPosX, buttonPosY);
        AddElement(new GUIMyButton(creditsRect, "Credits", OnCreditsButtonClick));

        float moreGamesPosX = MyConst.SCREEN_WIDTH - MyConst.BTN_WIDTH - 10;
        AddElement(new GUIMyButton(UtilityGUI.GetButtonRect(0, moreGamesPosX, buttonPosY), "More Games", UtilityPlatform.MoreGamesBtn, true, "v3_btn_highlighted_small_text"));

        Rect logoRect = new Rect(moreGamesPosX - MyConst.BTN_WIDTH, 1, 1, 1);
        logoRect.width = MyConst.SCREEN_WIDTH - logoRect.xMax;
        logoRect.height = logoRect.width * 0.5f;
        logoRect.y = MyConst.SCREEN_HEIGHT - logoRect.height;
        AddElement(new GUIMyIcon(logoRect, MyConst.Textures.TEXT_LOGO));
    }

    public override void Draw()
    {
        if (s_fadeInAnim < 1)
        {
            // Shifts all drawing down by 90% of the screen height times the remaining progress; at
            // 0.5 the window is drawn 0.45 screen heights lower.
            GUI.matrix *= Matrix4x4.TRS(Vector3.up * MyConst.SCREEN_HEIGHT * (1 - s_fadeInAnim) * 0.9f, Quaternion.identity, Vector3.one);
            // Progress advances only on repaint because several GUI events can arrive per frame;
            // at 0.9 per second the slide takes about 1.1 seconds.
            if (Event.current.type == EventType.Repaint)
            {
                s_fadeInAnim += Time.deltaTime * 0.9f;
            }
        }

        base.Draw();
    }

    private void OnPlayButtonClick()
    {
        // Finishing the first built-in level opens the level list; until then, play starts that
        // level directly.
        if (DB.GetBool(DBVars.IsLevelFinished(GUILevelDatabase.Instance.GetLevelName(0))))
        {
            GUIMainMenu.Instance.SetNextWindow(GUIWindowType.PLAY);
        }
        else
        {
            StartFirstMission();
        }
    }

    private void OnSettingsButtonClick()
    {
        GUIMainMenu.Instance.SetNextWindow(GUIWindowType.SETTINGS);
    }

    private void OnControlsButtonClick()
    {
        GUIMainMenu.Instance.SetNextWindow(GUIWindowType.CONTROLS);
    }

    private void OnCreditsButtonClick()
    {
        GUIMainMenu.Instance.SetNextWindow(GUIWindowType.CREDITS);
    }

    private void StartFirstMission()
    {
        // Detaches itself from OnPopupClose in case it was subscribed, so it cannot fire a second
        // time.
        if (OnPopupClose != null)
        {
            OnPopupClose -= StartFirstMission;
        }

        // Sets PLAY as the window to come back to, then prepares level 0 in trick mode and loads
        // the game scene.
        GUIMainMenu.SetComeBackWindowType(GUIWindowType.PLAY);

        GUILevelAchievements level = GUILevelDatabase.Instance.GetLevels()[0];
        level.BeforeLoadLevel(LevelLoader.GUIType.TRICK);
        GUILevelBase.LevelAchievements = level;

        LevelLoader.SetLevelToLoad(level.LevelName, LevelLoader.GUIType.TRICK);
        m_parent.LoadScene("Game");
    }
}
