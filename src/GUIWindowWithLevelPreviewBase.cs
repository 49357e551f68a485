/*
 * Hosts a level-preview container inside a window and shows or hides it each frame depending on
 * the parent's scene loading and on whether a level preview popup is open. Rebuild replaces all
 * elements with a fresh container, and Update drives its visibility together with the shared
 * player character renderer flag. Clicking a level opens a preview popup whose callback prepares
 * the level's achievements before loading.
 */
using UnityEngine;

public class GUIWindowWithLevelPreviewBase : GUIMyWindowBase
{
    protected GUIBase m_parent;

    //Level Preview
    protected int m_lvlPreviewTimer;

    protected GUIMyContainerAdvanced m_uiContainer;

    public GUIWindowWithLevelPreviewBase(GUIBase parent) : base(parent)
    {
        m_parent = parent;
        // Rebuild is virtual, so a subclass override runs here before the subclass constructor
        // body.
        Rebuild();
    }

    public override void Rebuild()
    {
        base.Rebuild();
        ClearElements();
        m_uiContainer = new GUIMyContainerAdvanced();
        AddElement(m_uiContainer);
    }

    public override void Update()
    {
        base.Update();

        if(m_uiContainer != null)
        {
            // The container is hidden while a level preview popup is open or the parent is loading
            // a scene.
            bool needToHide = (IsPopupDrawn && Popup is GUIWindowLevelPreviewPopup) || m_parent.IsLoadingScene;

            // Hidden-to-shown transition takes two frames: this frame only sets the timer to 1,
            // and the next frame falls into the else branch, shows the container and resets the
            // timer.
            if(m_uiContainer.isDrawn == false && needToHide == false && m_lvlPreviewTimer == 0)
            {
                //Set timer to one and go to next frame
                m_lvlPreviewTimer++;
            }
            else
            {
                m_uiContainer.isDrawn = !needToHide;
                GUIMainMenuPlayerCharacterRenderer.s_isDrawing = !needToHide;

                m_lvlPreviewTimer = 0;
            }

            if(!needToHide && m_lvlPreviewTimer == 0)
            {
                m_uiContainer.isDrawn = true;
            }
        }
    }

    protected void OnLevelButtonClick(GUILevelAchievements p_levelAchievements, bool p_isFinished, byte p_serialVersion)
    {
        GUIWindowLevelPreviewPopup lvlPreview = new GUIWindowLevelPreviewPopup(m_parent, p_levelAchievements.LevelName, GUILevelDatabase.Instance.IsBuiltInLevel(p_levelAchievements.LevelName), p_serialVersion,
            (LevelLoader.GUIType p_guiType) => {
                p_levelAchievements.BeforeLoadLevel(p_guiType);
                GUILevelBase.LevelAchievements = p_levelAchievements;
            });
        SetPopup(lvlPreview);
    }
}
