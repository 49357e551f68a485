/*
 * Wires the level editor scene to the game: when the scene starts it reloads the level just played
 * if returning from the game, then registers handlers for save, load, metadata collection, terrain
 * creation and four extra menu buttons. Saving and loading both go through a file selection popup
 * and then a coroutine that waits two frames before the heavy work. m_lastSaveFrame, stamped on
 * save and load, is compared with the editor's last change frame to refuse play or upload while
 * changes are unsaved. Play and upload also require a player start, a finish line and, for upload,
 * a non-black level icon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Talks to the editor only through LE_EventInterface and the right and menu windows, and shows
/// every message as a popup in the right window.
/// </summary>
public class LevelEditorLogic : MonoBehaviour
{
    /// <summary>
    /// Static so these values outlive a scene change; Start reads them once and then clears them.
    /// </summary>
    public static GUILevelAchievements s_lastLevel;
    public static bool s_isComingBackFromGame = false;
    /// <summary>
    /// File name, without extension, of the level last saved or loaded; used for play, upload and
    /// the preview texture cache.
    /// </summary>
    private string m_levelToPlay;
    private bool m_isUpload;

    private LE_Config m_conf;
    private LE_GUILevelEditor m_editor;

    private LE_GUIWindowRight m_rightWindow;
    private LE_GUIWindowMenu m_menuWindow;

    /// <summary>
    /// Frame of the last save or successful load; a level counts as saved only while this is
    /// greater than the editor's LastChangeFrame.
    /// </summary>
    private int m_lastSaveFrame = -100;

    /// <summary>
    /// These three hold -1 when unset; they are reset and refilled from metadata on load and
    /// written back unchanged on save.
    /// </summary>
    private int m_trickModeLevelTime = -1;
    private int m_goldScore = -1;
    private int m_goldTime = -1;

    private void Awake()
    {
        m_editor = FindObjectOfType<LE_GUILevelEditor>();
    }

    private IEnumerator Start()
    {
        // Time.timeScale is static and persists across scene loads, so it is set back to normal
        // speed here.
        Time.timeScale = 1;
        yield return new WaitForEndOfFrame();

        m_conf = FindObjectOfType<LE_Config>();
        if (m_editor != null)
        {
            m_rightWindow = m_editor.RightWindow;
            m_menuWindow = m_editor.MenuWindow;
        }

        // Only logs; execution goes on, and later steps use these references directly.
        if (m_conf == null || m_editor == null || m_rightWindow == null || m_menuWindow == null)
        {
            Debug.LogError("LevelEditorLogic: could not find level editor!");
        }

        GUIMyWindowPopupBase loadingPopup = ShowLoadingPopup();

        if (s_isComingBackFromGame)
        {
            // Returning from the game: the level that was played is loaded again from the local
            // level root.
            m_levelToPlay = LevelLoader.LevelToLoad;

            LE_LoadEvent loadEvent = m_rightWindow.GetLoadEvent();
            // Start clears s_lastLevel further down, possibly before this load callback runs, so
            // the callback uses this local copy.
            GUILevelAchievements lastLevelCopy = s_lastLevel;
            LevelLogicLoadSave.Load(Urls.LOCAL_LEVEL_ROOT_URL+LevelLoader.LevelToLoad,
                                    true,
                                    true,
                                    false,
                                    delegate(LevelLogicLoadSave.LoadedData p_data)
                                    {
                                        // A level tagged "upload" sets m_isUpload, which makes
                                        // LateLoad click the Upload button once loading ends.
                                        if (lastLevelCopy != null && lastLevelCopy.Tag == "upload")
                                        {
                                            m_isUpload = true;
                                        }
                                        m_rightWindow.SelectedTab = LE_EGUIWindowRightTabs.LEVEL;
                                        // Only a load that produced both data and meta is applied;
                                        // otherwise the loading popup is just closed and the
                                        // editor stays empty.
                                        if (p_data.Data != null && p_data.Meta != null)
                                        {
                                            StartCoroutine(LateLoad(loadEvent, p_data, loadingPopup));
                                        }
                                        else
                                        {
                                            loadingPopup.Close();
                                        }
                                    }
                                );
        }
        else
        {
            // Fresh entry: nothing to load, so quality is applied and the loading popup is closed
            // at once.
            StartCoroutine(UtilityQuality.HandleQuality(false));
            loadingPopup.Close();
        }

        s_lastLevel = null;
        s_isComingBackFromGame = false;

        // Handlers are attached after the optional reload has started; OnDestroy removes them all
        // together.
        LE_EventInterface.OnCollectMetaDataBeforeSave += OnCollectMetaDataBeforeSave;
        LE_EventInterface.OnSave += OnSave;
        LE_EventInterface.OnLoad += OnLoad;
        LE_EventInterface.OnChangeLevelData += OnChangeLevelData;
        LE_EventInterface.OnTerrainCreated += OnTerrainCreated;

        // The button labels are also the keys for clicking a button from code, as LateLoad does
        // with "Upload".
        LE_EventInterface.AddAdditionalLeftMenuButtonHandler("Exit Game", OnExitGame);
        LE_EventInterface.AddAdditionalLeftMenuButtonHandler("Back To Menu", OnBackToMenu);
        LE_EventInterface.AddAdditionalLevelTabButtonHandler("Play", OnPlay);
        LE_EventInterface.AddAdditionalLevelTabButtonHandler("Upload", OnUpload);
    }

    private void Update()
    {
        // Escape opens the exit dialog only when neither window is showing a popup, so it does not
        // act underneath an open popup.
        if (Input.GetKeyUp(KeyCode.Escape) && !m_rightWindow.IsPopupDrawn && !m_menuWindow.IsPopupDrawn)
        {
            OnExitGame(this, EventArgs.Empty);
        }
    }

    private void OnDestroy()
    {
        // The event interface is static and would otherwise keep delegates to this destroyed
        // component.
        LE_EventInterface.UnregisterAll();
    }

    private void OnCollectMetaDataBeforeSave(object p_sender, LE_CollectMetaDataEvent p_args)
    {
        string message;
        // The playable flag is stored so other code can tell a saved but incomplete level apart;
        // the message is not used here.
        bool isPlayable = IsLevelPlayable(out message);
        int terrainSizeX = 0, terrainSizeY = 0;
        if (Terrain.activeTerrain != null && Terrain.activeTerrain.terrainData != null)
        {
            // Terrain x and z sizes are truncated to whole numbers, e.g. 512.7 becomes "512";
            // without terrain both stay "0".
            terrainSizeX = (int)Terrain.activeTerrain.terrainData.size.x;
            terrainSizeY = (int)Terrain.activeTerrain.terrainData.size.z;
        }
        p_args.LevelMetaData.Add(UtilityLevelSerialization.LEVEL_META_DATA_KEY_IS_PLAYABLE, (isPlayable ? "1" : "0"));
        p_args.LevelMetaData.Add(UtilityLevelSerialization.LEVEL_META_DATA_KEY_WIDTH, terrainSizeX.ToString());
        p_args.LevelMetaData.Add(UtilityLevelSerialization.LEVEL_META_DATA_KEY_LENGTH, terrainSizeY.ToString());
        // Values never loaded or set are saved as "-1".
        p_args.LevelMetaData.Add(UtilityLevelSerialization.LEVEL_META_DATA_KEY_TRICK_MODE_TIME, m_trickModeLevelTime.ToString());
        p_args.LevelMetaData.Add(UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_SCORE, m_goldScore.ToString());
        p_args.LevelMetaData.Add(UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_TIME, m_goldTime.ToString());
    }

    private void OnSave(object p_sender, LE_SaveEvent p_args)
    {
        // Saving is refused without terrain, before any file dialog opens.
        if (Terrain.activeTerrain == null)
        {
            ShowPopup(m_conf.PopupRectNormal, "Terrain missing!",
                "You must add a\n" +
                "<b>terrain</b>!\n" +
                "1. Go to Terrain tab in the right window.\n" +
                "2. Click on 'Create Terrain'.");
            return;
        }

        m_rightWindow.SetPopup(new LE_GUIWindowPopupFileSelection(m_editor, m_conf, m_editor.Skin, ".lvl1", "Replace", Urls.LOCAL_LEVEL_ROOT_FILEPATH, true,
                                                                  delegate(string p_fileNameWithoutExtension)
                                                                  {
                                                                      // A name that matches a built-in level in any letter
                                                                      // case (e.g. "Level1" against "level1") is rejected.
                                                                      for (int i = 0; i < GUILevelDatabase.Instance.LevelCount; i++)
                                                                      {
                                                                          if (GUILevelDatabase.Instance.GetLevelName(i).ToLower() == p_fileNameWithoutExtension.ToLower())
                                                                          {
                                                                              ShowPopup(m_conf.PopupRectConfirm, "File Already Exists!", "There is a built-in level with this name, please select another file name!");
                                                                              // When the warning closes, the save dialog opens
                                                                              // again; the handler clears OnPopupClose first so it
                                                                              // fires only once.
                                                                              m_rightWindow.OnPopupClose += () =>
                                                                              {
                                                                                  m_rightWindow.OnPopupClose = null;
                                                                                  OnSave(p_sender, p_args);
                                                                              };
                                                                              return;
                                                                          }
                                                                      }

                                                                      // Stamped before the save finishes; the play and
                                                                      // upload checks compare against this frame.
                                                                      m_lastSaveFrame = Time.frameCount;
                                                                      m_levelToPlay = p_fileNameWithoutExtension;
                                                                      LE_GUIWindowPopupSimple pleaseWaitPopup = new LE_GUIWindowPopupSimple(m_editor, m_conf, m_conf.PopupRectMessage, "Saving",
                                                                                                                                            new GUIMyText(m_conf.PopupRectMessage, 
                                                                                                                                            "\n\nThis can take a few minutes\n" +
                                                                                                                                            "please be patient...",
                                                                                                                                            m_conf.PopupTextStyle), new string[0]);
                                                                      // The wait popup has no buttons, so only LateSave
                                                                      // closes it.
                                                                      m_rightWindow.SetPopup(pleaseWaitPopup);

                                                                      StartCoroutine(LateSave(pleaseWaitPopup, p_args, p_fileNameWithoutExtension));
                                                                  }
                                                                  ));
    }

    private void OnLoad(object p_sender, LE_LoadEvent p_args)
    {
        m_rightWindow.SetPopup(new LE_GUIWindowPopupFileSelection(m_editor, m_conf, m_editor.Skin, ".lvl1", "Load", Urls.LOCAL_LEVEL_ROOT_FILEPATH, false,
                                                                  delegate(string p_fileNameWithoutExtension)
                                                                  {
                                                                      // The loading popup stays open on failure because
                                                                      // the error popup below replaces it in the right
                                                                      // window.
                                                                      GUIMyWindowPopupBase loadingPopup = ShowLoadingPopup();
                                                                      LevelLogicLoadSave.Load(Urls.LOCAL_LEVEL_ROOT_URL + p_fileNameWithoutExtension,
                                                                                              true,
                                                                                              true,
                                                                                              false,
                                                                                              delegate(LevelLogicLoadSave.LoadedData p_data)
                                                                                              {
                                                                                                  if (p_data.Data != null && p_data.Meta != null)
                                                                                                  {
                                                                                                      // m_levelToPlay changes only when the load produced
                                                                                                      // data and meta, so a failed load keeps the old
                                                                                                      // name.
                                                                                                      m_levelToPlay = p_fileNameWithoutExtension;
                                                                                                      StartCoroutine(LateLoad(p_args, p_data, loadingPopup));
                                                                                                  }
                                                                                                  else
                                                                                                  {
                                                                                                      ShowPopup(m_conf.PopupRectNormal, "No saved level found!",
                                                                                                                "You first need to save a level!\n" +
                                                                                                                "No saved level was found!\n" +
                                                                                                                "In the webplayer the level must be in the clipboard!");
                                                                                                  }
                                                                                              }
                                                                                             );
                                                                  }
                                                                  ));
    }

    private IEnumerator LateSave(LE_GUIWindowPopupSimple p_pleaseWaitPopup, LE_SaveEvent p_args, string p_fileNameWithoutExtension)
    {
        // Two end-of-frame waits let the frames showing the wait popup render before the save
        // blocks the main thread.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        Rect popupRect = m_conf.PopupRectNormal;
        string message = LevelLogicLoadSave.Save(p_args.SavedLevelData, p_args.SavedLevelMeta, p_fileNameWithoutExtension);

        // The cached preview of the saved level is dropped and fetched again, so the next lookup
        // sees the icon just written.
        GUIMyLevelPreviewTextures.RemoveFromCache(m_levelToPlay);
        GUIMyLevelPreviewTextures.Get(m_levelToPlay, false, null);

        p_pleaseWaitPopup.Close();

        // When duplicates were removed the popup grows by one button height to fit the extra
        // sentence, e.g. "'3' duplicate object(s) removed…".
        if (p_args.RemovedDuplicatesCount > 0)
        {
            popupRect.height += m_conf.ButtonHeight;
            message += "'" + p_args.RemovedDuplicatesCount + "' duplicate object(s) removed before saving\n(duplicate = same: object, position, rotation, scale).";
        }
        ShowPopup(popupRect, "Level Saved", message);
    }

    private IEnumerator LateLoad(LE_LoadEvent p_args, LevelLogicLoadSave.LoadedData p_data, GUIMyWindowPopupBase p_popup)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Only the meta is parsed first, so an unsupported version is reported before any level
        // data is applied.
        LE_SaveLoad.LevelMetaData metaData = LE_SaveLoad.LoadLevelMetaFromByteArray(p_data.Meta, false);
        if (!LE_SaveLoad.IsSerializationVersionSupported(metaData.Version))
        {
            p_popup.Close();
            ShowPopup(m_conf.PopupRectNormal, "Level Version Not Supported", "Please update your game\nto edit or play this level!\n" + "version: " + metaData.Version);
        }
        else
        {
            // A loaded level counts as saved, allowing play or upload until the editor records a
            // later change.
            m_lastSaveFrame = Time.frameCount;
            // Data is applied before meta, in that order.
            p_args.LoadLevelDataFromBytesCallback.Invoke(p_data.Data);
            p_args.LoadLevelMetaFromBytesCallback.Invoke(p_data.Meta);

            // The trick-mode and gold values are reset so values from a previous level do not
            // carry over to a level that lacks these keys; int.Parse throws on text that is not an
            // integer.
            m_trickModeLevelTime = -1;
            m_goldScore = -1;
            m_goldTime = -1;

            if (metaData.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_TRICK_MODE_TIME))
            {
                m_trickModeLevelTime = int.Parse(metaData.MetaData[UtilityLevelSerialization.LEVEL_META_DATA_KEY_TRICK_MODE_TIME]);
            }
            if (metaData.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_SCORE))
            {
                m_goldScore = int.Parse(metaData.MetaData[UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_SCORE]);
            }
            if (metaData.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_TIME))
            {
                m_goldTime = int.Parse(metaData.MetaData[UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_TIME]);
            }

            GameObject playerStart = GameObject.Find("Objects/GameLogic/PlayerStartPosition");
            if (playerStart != null)
            {
                RaycastHit hitInfo;
                // Casts straight down from 1000 units above the origin; on a hit the camera goes
                // 50 units above the hit point, e.g. ground at y=20 puts it at (x, 70, z). Without
                // a hit the camera only turns.
                if (Physics.Raycast(new Ray(Vector3.up * 1000f, Vector3.down), out hitInfo))
                {
                    Camera.main.transform.position = hitInfo.point + Vector3.up * 50f;
                }
                // Then the camera faces the player start, keeping world up as up.
                Camera.main.transform.LookAt(playerStart.transform.position, Vector3.up);
            }

            StartCoroutine(UtilityQuality.HandleQuality(false));

            p_popup.Close();

            // Set from the "upload" tag in Start; cleared before clicking so the upload is
            // triggered only once.
            if (m_isUpload)
            {
                m_isUpload = false;
                LE_EventInterface.OnAdditionalLevelTabButtonClick("Upload", this);
            }
        }
    }

    private void OnChangeLevelData(object p_sender, EventArgs p_args)
    {
        // Only a change whose sender is a Texture2D drops the cached preview of the current level.
        if (p_sender is Texture2D)
        {
            GUIMyLevelPreviewTextures.RemoveFromCache(m_levelToPlay);
        }
    }

    private void OnTerrainCreated(object p_sender, LE_TerrainCreatedEvent p_args)
    {
        UtilityQuality.HandleQualityForGameObject(p_args.TerrainGameObject);
    }

    private void OnPlay(object p_sender, EventArgs p_args)
    {
        // Play needs a saved, playable level; on failure the check has already shown the reason.
        if (CheckIfLevelIsPlayableAndShowMessages())
        {
            // The loading popup is not kept; nothing closes it before the game scene is loaded.
            ShowLoadingPopup();
            StartCoroutine(LatePlay());
        }
    }

    private void OnUpload(object p_sender, EventArgs p_args)
    {
        // Upload needs the same checks as play plus a rendered icon; the icon check reports
        // through a callback, and only a true result opens the upload popup.
        if (CheckIfLevelIsPlayableAndShowMessages())
        {
            CheckIfLevelIconWasRenderedAndShowMessages(delegate(bool p_isLevelIconRendered)
                                                       {
                                                           if (p_isLevelIconRendered)
                                                           {
                                                               m_rightWindow.SetPopup(new GUIWindowPopupUpload(m_editor, m_conf, m_levelToPlay));
                                                           }
                                                       }
                                                      );
        }
    }

    private void OnExitGame(object p_sender, EventArgs p_args)
    {
        // At most one exit dialog exists; a second Escape or button press while it is open does
        // nothing.
        if (m_menuWindow.FindElementOfType<GUIMyExitDialog>() == null)
        {
            GUIMyExitDialog exitDialog = new GUIMyExitDialog(m_menuWindow.SoundHandler);
            // Adding and removing the dialog are both deferred to the end of the frame rather than
            // done inside the calling handler.
            exitDialog.OnClose += delegate(object p_object, EventArgs p_closeArgs)
                                  {
                                      StartCoroutine(LateRemoveElement(exitDialog));
                                  };
            StartCoroutine(LateAddElement(exitDialog));
        }
    }

    private IEnumerator LateAddElement(GUIMyElementBase p_element)
    {
        yield return new WaitForEndOfFrame();
        m_menuWindow.AddElement(p_element);
    }

    private IEnumerator LateRemoveElement(GUIMyElementBase p_element)
    {
        yield return new WaitForEndOfFrame();
        m_menuWindow.RemoveElement(p_element);
    }

    private void OnBackToMenu(object p_sender, EventArgs p_args)
    {
        GUIStart.s_sceneToLoad = "Menu";
        Application.LoadLevel("_LoadingScene");
    }

    private IEnumerator LatePlay()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // Plays as a race only when achievements are set and their type is RACE; every other case
        // plays as trick mode.
        bool isRace = GUILevelBase.IsLevelAchievementsSet && GUILevelBase.LevelAchievements != null && 
                      GUILevelBase.LevelAchievements.GuiType == LevelLoader.GUIType.RACE;
        LevelLoader.SetLevelToLoad(m_levelToPlay, isRace ? LevelLoader.GUIType.RACE : LevelLoader.GUIType.TRICK);
        // Scene load is requested first; the achievement assignment below still runs in this same
        // coroutine step.
        Application.LoadLevel("Game");
        // When no achievements are set, the custom level entry for this file is prepared as a
        // trick level and stored.
        if (!GUILevelBase.IsLevelAchievementsSet)
        {
            GUILevelAchievements achievement = GUILevelDatabase.Instance.GetCustomLevel(m_levelToPlay);
            achievement.BeforeLoadLevel(LevelLoader.GUIType.TRICK);
            GUILevelBase.LevelAchievements = achievement;
        }
    }

    private bool CheckIfLevelIsPlayableAndShowMessages()
    {
        // Saved means the last save or load frame is later than the last change frame, e.g. saved
        // at 500 with last change at 480 passes, but a change at 510 does not.
        if (m_lastSaveFrame > FindObjectOfType<LE_GUILevelEditor>().LastChangeFrame)
        {
            // data was saved, check if we have all tags
            string message;
            if (IsLevelPlayable(out message))
            {
                return true;
            }
            else
            {
                ShowPopup(m_conf.PopupRectNormal, "Game logic objects missing!", message);
            }
        }
        else
        {
            ShowPopup(m_conf.PopupRectNormal, "Unsaved Changes!", "There are unsaved changes. You need to save the level before you can play/upload it!");
        }

        // Reached on both failure branches after their popup.
        return false;
    }

    private void CheckIfLevelIconWasRenderedAndShowMessages(Action<bool> p_onChecked)
    {
        // Set inside the callback, which may run after this method has returned, so the result is
        // delivered only through p_onChecked.
        bool isLevelIconRendered = false;
        GUIMyLevelPreviewTextures.Get(m_levelToPlay, false, delegate(Texture2D iconTex)
                                                            {
                                                                // A missing texture or one whose pixels all equal
                                                                // opaque black counts as not rendered; the loop
                                                                // stops at the first differing pixel.
                                                                if (iconTex != null)
                                                                {
                                                                    Color black = Color.black;
                                                                    Color[] pixels = iconTex.GetPixels();
                                                                    for (int i = 0; i < pixels.Length; i++)
                                                                    {
                                                                        if (pixels[i] != black)
                                                                        {
                                                                            isLevelIconRendered = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                                if (!isLevelIconRendered)
                                                                {
                                                                    ShowPopup(m_conf.PopupRectNormal, "Level icon missing!", 
                                                                        "You must render a\n" +
                                                                        "<b>level icon</b>!\n" +
                                                                        "1. Go to Level tab in the right window.\n"+
                                                                        "2. Bring camera into the right position.\n"+
                                                                        "3. Click on 'Render Level Icon'.");
                                                                    p_onChecked(false);
                                                                }
                                                                else
                                                                {
                                                                    p_onChecked(true);
                                                                }
                                                            }
                                                            );
    }

    private bool IsLevelPlayable(out string o_errorMessage)
    {
        // GameObject.Find with a path finds active objects by hierarchy path; the player start is
        // checked first, so only the first missing object is reported.
        if (GameObject.Find("Objects/GameLogic/PlayerStartPosition") == null)
        {
            o_errorMessage = "You must define the\n" +
                             "<b>player start position</b>\n"+
                             "for this level!\n"+
                             "1. Go to Objects->GameLogic in the right window.\n"+
                             "2. Drag and drop the player capsule into the level.";
            return false;
        }
        if (GameObject.Find("Objects/GameLogic/FinishLine") == null)
        {
            o_errorMessage = "You must place at least\n" +
                             "<b>one finish object</b>\n" +
                             "for this level!\n" +
                             "1. Go to Objects->GameLogic in the right window.\n" +
                             "2. Drag and drop the finish line into the level.";
            return false;
        }

        // Empty on success so the out parameter is always assigned.
        o_errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Every message popup has a single "OK" button and replaces whatever popup the right window
    /// shows.
    /// </summary>
    private void ShowPopup(Rect p_rect, string p_header, string p_text)
    {
        m_rightWindow.SetPopup(new LE_GUIWindowPopupSimple(m_editor, m_conf, p_rect, p_header, new GUIMyText(p_rect, p_text, m_conf.PopupTextStyle), new string[] { "OK" }));
    }

    /// <summary>
    /// Has no buttons, so callers must keep the returned popup and close it themselves, or let
    /// another popup replace it.
    /// </summary>
    private LE_GUIWindowPopupSimple ShowLoadingPopup()
    {
        LE_GUIWindowPopupSimple loadingPopup = new LE_GUIWindowPopupSimple(m_editor, m_conf, m_conf.PopupRectMessage, "LOADING", new GUIMyText(m_conf.PopupRectMessage, "\nPlease wait...", m_conf.PopupTextStyle), new string[0]);
        m_rightWindow.SetPopup(loadingPopup);

        return loadingPopup;
    }
}
