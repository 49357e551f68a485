/*
 * Extends the level-preview window into the play screen: home, community, account, level editor
 * and multiplayer buttons, character selection and a level list. The list joins built-in levels,
 * unlocked step by step according to how many are unfinished, with local custom levels whose
 * metadata marks them playable. Custom metadata loads through a callback, and only then is the
 * selection widget replaced. Update keeps the character renderer hidden while a level preview
 * popup is open or a scene is loading.
 */
using System;
using System.Collections.Generic;

using Rewired;

using UnityEngine;


public class GUIWindowPlay : GUIWindowWithLevelPreviewBase
{
    private GUIMyLevelSelection m_levelSelection = null;

    public GUIWindowPlay(GUIBase parent) : base(parent)
    {
    }

    public override void Rebuild()
    {
        base.Rebuild();

        //-------- back button -------
        Rect backRect = new Rect(MyConst.Rects.CHARACTER_IMAGE_RECT.xMin - MyConst.BTN_SIZE_CIRCLE * 0.5f, MyConst.SCREEN_HEIGHT - MyConst.BTN_SIZE_CIRCLE - 10, MyConst.BTN_SIZE_CIRCLE, MyConst.BTN_SIZE_CIRCLE);
        m_uiContainer.Add(new GUIMyButton(backRect, string.Empty, () => { GUIMainMenu.Instance.SetNextWindow(GUIWindowType.MAIN); }, true, "v3_btn_home"));

        //-------- community button ------
        Rect communityRect = new Rect(MyConst.Rects.LEVEL_BOX_RECT.xMin + MyConst.BTN_SIZE_CIRCLE + 20, MyConst.SCREEN_HEIGHT - MyConst.BTN_SIZE_CIRCLE - 10, MyConst.BTN_SIZE_CIRCLE, MyConst.BTN_SIZE_CIRCLE);
        m_uiContainer.Add(new GUIMyButton(communityRect, string.Empty, () => { GUIMainMenu.Instance.SetNextWindow(GUIWindowType.COMMUNITY_LEVELS); }, true, "v3_btn_community"));

        //-------- account button -------
        Rect accountRect = new Rect((backRect.xMin + communityRect.xMin) * 0.5f, MyConst.SCREEN_HEIGHT - MyConst.BTN_SIZE_CIRCLE - 10, MyConst.BTN_SIZE_CIRCLE, MyConst.BTN_SIZE_CIRCLE);
        // No account gives a star-marked button; an account that is offline gives a red button
        // with a red-tinted star; online gives a plain button. Each of them opens the login
        // window.
        if (string.IsNullOrEmpty(DB.GetString(DBVars.AccountName)))
        {
            AddElementWithIcon(m_uiContainer.GetElements(), new GUIMyButton(accountRect, string.Empty, () => { GUIMainMenu.Instance.SetNextWindow(GUIWindowType.LOGIN); }, true, "v3_btn_account"), MyConst.Textures.MF_ICON_STAR);
        }
        else
        {
            if (WebDatabase.IsFacebookLogin || WebDatabase.IsNamePassLogin)
            {
                m_uiContainer.Add(new GUIMyButton(accountRect, string.Empty, () => { GUIMainMenu.Instance.SetNextWindow(GUIWindowType.LOGIN); }, true, "v3_btn_account"));
            }
            else
            {
                GUIMyButton accountBtn = new GUIMyButton(accountRect, string.Empty, () => { GUIMainMenu.Instance.SetNextWindow(GUIWindowType.LOGIN); }, true, "v3_btn_account_red");
                GUIMyIcon starIcon = AddElementWithIcon(m_uiContainer.GetElements(), accountBtn, MyConst.Textures.MF_ICON_STAR);
                starIcon.color = new Color(1, 0.2f, 0.2f, 1);
            }
        }

        //-------- level editor ------
        Rect levelEditorRect = new Rect(MyConst.SCREEN_WIDTH - 246.99998f - 30, MyConst.SCREEN_HEIGHT - 86.5f - 10, 246.99998f, 78);
        m_uiContainer.Add(new GUIMyButton(levelEditorRect, "Level Editor", OnLevelEditorButtonClick));

        //-------- coop ------
        Rect coopRect = new Rect(levelEditorRect);
        // The multiplayer button matches the level-editor button's size and sits 40 to its left.
        coopRect.x -= coopRect.width + 40;
        m_uiContainer.Add(new GUIMyButton(coopRect, "Multiplayer", () =>
        {
            GUIMyLevelButton btn = m_levelSelection.GetSelectedLevelButton();
            if (btn != null)
            {
                if (btn.IsUnlocked)
                {
                    // The static flag is set before running the level button's action, so the
                    // preview it opens is multiplayer only.
                    GUIWindowLevelPreviewPopup.s_isNextPreviewMultiplayerOnly = true;
                    btn.Function();
                }
                else
                {
                    UtilityGUI.ShowInfoPopupBig(this, "Local Multiplayer", "This level is locked, finish the other levels first!");
                }
            }
            else
            {
                UtilityGUI.ShowInfoPopupBig(this, "Local Multiplayer", "Select a level from the list above to play the local multiplayer (split screen) mode.");
            }
        }));

        //-------- character selection arrows ------
        m_uiContainer.Add(new GUIMyCharacterSelection(m_parent, this));

        //-------- level selection -------
        RebuildLevelSelection();

        // The character renderer is switched on at each rebuild; Update turns it off while the
        // screen is hidden.
        GUIMainMenuPlayerCharacterRenderer.s_isDrawing = true;
    }

    public void RebuildLevelSelection()
    {
        // The old list is removed now, and the callback removes whatever list exists then before
        // adding the new one.
        if (m_levelSelection != null)
        {
            m_uiContainer.Remove(m_levelSelection);
        }

        List<string> levelNames = new List<string>();
        List<bool> isBuiltIn = new List<bool>();
        List<bool> isFinished = new List<bool>();
        List<bool> isUnlocked = new List<bool>();
        List<Action> functions = new List<Action>();

        // The lists may finish filling later, after custom metadata loads, so the widget is built
        // only in the completion callback.
        GetLevels(levelNames, isBuiltIn, isFinished, isUnlocked, functions, () =>
        {
            if (m_levelSelection != null)
            {
                m_uiContainer.Remove(m_levelSelection);
            }

            m_levelSelection = new GUIMyLevelSelection(levelNames.ToArray(), isBuiltIn.ToArray(), isFinished.ToArray(), isUnlocked.ToArray(), functions.ToArray(), OnLevelEditorButtonClick, () =>
            {
                GUIMainMenu.Instance.SetNextWindow(GUIWindowType.COMMUNITY_LEVELS);
            });
            m_uiContainer.Add(m_levelSelection);
        });
    }

    public override void Update()
    {
        base.Update();

        if (m_uiContainer != null)
        {
            // The screen counts as hidden while a level preview popup is showing or a scene is
            // loading.
            bool isHide = (IsPopupDrawn && Popup is GUIWindowLevelPreviewPopup) || m_parent.IsLoadingScene;

            if (m_uiContainer.isDrawn || isHide || m_lvlPreviewTimer != 0) //NOTE: m_lvlPreviewTimer required to keep non-flashing while preview when opened with timer after leaving game over popup.
            {
                GUIMainMenuPlayerCharacterRenderer.s_isDrawing = !isHide;
            }

            if (!isHide)
            {
                // The container is made visible again as soon as nothing hides it.
                m_uiContainer.isDrawn = true;
            }
        }
    }

    private void OnLevelEditorButtonClick()
    {
        m_parent.LoadScene("LevelEditor");
    }

    private void OnBackButtonClick()
    {
        GUIMainMenu.Instance.SetNextWindow(GUIWindowType.MAIN);
    }

    /// <summary>
    /// Appends one entry per level to the five parallel lists, built-in levels first and then
    /// custom ones, and calls p_whenLoaded once the custom metadata has loaded.
    /// </summary>
    private void GetLevels(List<string> levelNames, List<bool> isBuiltIn, List<bool> isFinished, List<bool> isUnlocked, List<Action> functions, Action p_whenLoaded)
    {
        GUILevelAchievements[] levelInfoList = GUILevelDatabase.Instance.GetLevels();
        bool[] levelIsFinishedInfo = GUILevelDatabase.Instance.GetLevelIsFinishedStates();

        int unfinishedLevelCount = 0;

        for (int l = 0; l < levelInfoList.Length; l++)
        {
            // Each unfinished level among the first three adds 3 and each later one adds 1; a
            // level is unlocked while the running count, itself included, is at most 3. Example:
            // with levels 0 to 2 finished and the rest unfinished, counts run 1, 2, 3, 4, so
            // levels 3 to 5 are open and level 6 is locked.
            if (!levelIsFinishedInfo[l])
            {
                if (l <= 2)
                {
                    unfinishedLevelCount += 3;
                }
                else
                {
                    unfinishedLevelCount++;
                }
            }

            // Per-iteration copies give each lambda its own level and state instead of the shared
            // loop index.
            GUILevelAchievements levelCopy = levelInfoList[l];
            bool isFinishedCopy = levelIsFinishedInfo[l];

            levelNames.Add(levelCopy.LevelName);
            isBuiltIn.Add(true);
            isFinished.Add(isFinishedCopy);
            isUnlocked.Add(unfinishedLevelCount <= 3);
            functions.Add(() =>
            {
                // Built-in levels always open with version 1.
                OnLevelButtonClick(levelCopy, isFinishedCopy, 1);
            });
        }

        // Custom level names are the *.lvl1 files in the local level folder.
        string[] downloadedLevelNames = UtilityPlatformIO.GetFileNames(Urls.LOCAL_LEVEL_ROOT_FILEPATH, "*.lvl1", ".lvl1");

        UtilityLevelSerialization.LoadAllMetaData(downloadedLevelNames, false, false, (p_metaDataAllLevel) =>
        {
            for (int i = 0; i < downloadedLevelNames.Length; i++)
            {
                string downloadedLevelName = downloadedLevelNames[i];
                string game;
                // Metadata is index-aligned with the names; a null entry, or a playable flag that
                // is missing or not "1", skips the level.
                if (p_metaDataAllLevel[i] != null && p_metaDataAllLevel[i].MetaData.TryGetValue(UtilityLevelSerialization.LEVEL_META_DATA_KEY_IS_PLAYABLE, out game) && (game == "1"))
                {
                    GUILevelAchievements level = GUILevelDatabase.Instance.GetCustomLevel(downloadedLevelName);
                    bool isFinishedCopy = GUILevelDatabase.Instance.GetCustomLevelIsFinishedState(downloadedLevelName);
                    byte version = p_metaDataAllLevel[i].Version;

                    levelNames.Add(downloadedLevelName);
                    isBuiltIn.Add(false);
                    isFinished.Add(isFinishedCopy);
                    // Custom levels are never locked and open with their own stored format
                    // version.
                    isUnlocked.Add(true);
                    functions.Add(() =>
                    {
                        OnLevelButtonClick(level, isFinishedCopy, version);
                    });
                }
            }

            // Runs after the loop whether or not any custom level qualified.
            p_whenLoaded();
        });
    }
}
