/*
 * Creates the in-level menu: it sets up player input for two players in the split-screen scene and
 * one player otherwise, then adds home, optional set-ghost and restart buttons in a row under the
 * timer. Player input is drawn only while no popup is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindowLevel : GUIMyWindowBase
{
    private List<GUIMyButton> m_buttons = new List<GUIMyButton>();
    private readonly Color SPLIT_SCREEN_TRANSPARENT_BTN_COLOR = new Color(1, 1, 1, 0.5f);
    public GUIWindowLevel(GUILevelBase parent, bool pIsSetGhostHidden)
      : base(parent)
    {
        if (Application.loadedLevelName == "GameSplitScreen2Player")
        {
            PlayerInput.Create(EPlayers.A);
            PlayerInput.Create(EPlayers.B);
        }
        else
        {
            PlayerInput.Create(EPlayers.SINGLE);
        }
        // Split screen with more than two players uses the small timer rect, which also shrinks
        // the buttons derived from it.
        Rect timerRect = (Application.loadedLevelName == "GameSplitScreen2Player" && GUIMySettings.SplitScreenPlayerCount > 2) ? MyConst.Rects.TIMER_SMALL : MyConst.Rects.TIMER;

        bool isLevelEditor = LevelLoader.LevelLoadedFromScene == "LevelEditor";
        // The set-ghost button needs a replayable level, must not be hidden by the caller, and
        // must not be in the level editor.
        bool isSetGhostVisible = parent.IsReplayable && !pIsSetGhostHidden && !isLevelEditor;

        Rect smallBtnRect = new Rect(timerRect);
        // Fits three square buttons across the timer width after 30 units of margins and gaps,
        // e.g. width 300 gives 90.
        smallBtnRect.height = (smallBtnRect.width - 20f - 10f) / 3f;
        smallBtnRect.width = smallBtnRect.height;
        smallBtnRect.x += 10f;
        smallBtnRect.y = (timerRect.yMax + 5f);

        GUIMyButton btnMenu = new GUIMyButton(smallBtnRect, string.Empty, delegate()
        {
            parent.LoadMainMenuOrEditor();
        }, true, "v3_btn_home");
        m_buttons.Add(btnMenu);
        AddElement(btnMenu);

        // The x step happens whether or not the ghost button is shown, so restart always stays in
        // the third slot.
        smallBtnRect.x += 5f + smallBtnRect.width;
        smallBtnRect.y -= 10f;
        if (isSetGhostVisible)
        {
            GUIMyButton btnMultiplayer = new GUIMyButton(smallBtnRect, string.Empty, delegate()
            {
                new GUIWindowSetGhostPopup(parent, this);
            }, true, "v3_btn_multiplayer");
            m_buttons.Add(btnMultiplayer);
            AddElement(btnMultiplayer);
        }

        smallBtnRect.x += 5f + smallBtnRect.width;
        GUIMyButton btnRetry = new GUIMyButton(smallBtnRect, string.Empty, delegate()
        {
            parent.RestartLevel();
        }, true, "v3_btn_restart");
        m_buttons.Add(btnRetry);
        AddElement(btnRetry);
    }

    public void EnableSmallMenu()
    {
        // Makes every button half transparent for split screen; no method here restores the
        // colour.
        foreach (var button in m_buttons) { button.color = SPLIT_SCREEN_TRANSPARENT_BTN_COLOR; }
    }

    public override void Draw()
    {
        base.Draw();

        // Player input is hidden while a popup is drawn, so it does not overlap the popup.
        if (!IsPopupDrawn)
        {
            PlayerInput.Draw();
        }
    }
}
