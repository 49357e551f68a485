/*
 * Abstract MonoBehaviour base for game screens that draws a loading overlay and carries out
 * deferred scene loads from OnGUI. LoadScene only records the target scene and a start time. Each
 * later OnGUI pass fades in a black screen with a level preview, a tilted logo, a game tip and a
 * loading bar. Once the fade time has passed and the scene's data is streamed, it calls the
 * subclass's BeforeSceneLoad and then loads the scene. Static fields carry the restart flag and
 * the chosen tip across the scene change, so the next screen's Awake and OnGUI know whether to
 * show the full overlay. It also plays UI sounds through a lazily found AudioSource, toggles an
 * exit dialog on Escape and offers a retry popup when web requests fail.
 */
using UnityEngine;

/// <summary>
/// Base classe for all GUIs in the game.
/// </summary>
[RequireComponent(typeof(AudioSource))]

//////////////////////////////////////////////////////////////////////
public abstract class GUIBase : MonoBehaviour, GUIMyISoundHandler
{
  //////////////////////////////////////////////////////////////////////
  private const float LOAD_SCENE_FADE_TIME = 0.2f;
  /// <summary>
  /// Frame count at Awake; IsStarting treats the 20 frames after it as the start-up phase.
  /// </summary>
  private int         m_startFrame;
  /// <summary>
  /// Index into GAME_TIPS picked in LoadScene, or -1 when no tip is drawn; static so the tip chosen
  /// before a scene change is still drawn by the screen of the next scene.
  /// </summary>
  private static int  s_gameTipIndex = -1;
  /// <summary>
  /// Tips shown under the logo on the loading overlay; most entries span two lines joined with a
  /// newline.
  /// </summary>
  private string[]    GAME_TIPS      =
  {
    "  In 'Trick' mode the remaining time will be\n"            +
    "  converted to a multiplier and increase score.",

    "  Keep an eye on shortcuts in 'Race' mode!\n"              +
    "  The obvious track is never the fastest!",

    "  Grabbing in air gives more points\n"                     +
    "  for your tricks.",

    "  Release grabs before landing,\n"                         +
    "  otherwise you will bail.",

    "  Download new levels from 'Community Levels'\n"          + 
    "  menu.",

    "  Downloaded community levels can be loaded\n"            + 
    "  and changed with the level editor.",
    
    "  You are sick and tired of the available levels?\n"      +
    "  Make your own with the level editor!",

    "  Press 'R' to restart a level.\n  ",

    "  Press 'K' and see what happens ;)\n  ",

    "  Use the multiplayer button in the level menu\n"         +
    "  to select ghosts of friends or other players.",

    "  Set a player name to submit highscores, ghost\n"        +
    "  and replays.",

    "  Toasted bread always lands buttered-side-down!\n"       +
    "    Murphy's law",

    "  Do not eat yellow snow!\n"                               +
    "    Snowboarder's first rule"
  };
  /// <summary>
  /// Non-null while the exit dialog is open; Update toggles it on Escape and OnGUI clears it once
  /// the dialog reports closed.
  /// </summary>
  protected GUIMyExitDialog  m_exitDialog;
  /// <summary>
  /// Taken from realtimeSinceStartup, so fade timing is not affected by Time.timeScale.
  /// </summary>
  private float              m_sceneLoadStartTime;
  /// <summary>
  /// True when LoadScene targets the already loaded scene other than Menu; static so the next
  /// instance sees it: its screen frame starts at zero, quality handling gets false, and its
  /// overlay skips the black screen, preview, logo and tip.
  /// </summary>
  protected static bool      s_isRestartingAScene;
  /// <summary>
  /// Empty means no load is pending, which IsLoadingScene and the overlay logic in OnGUI rely on.
  /// </summary>
  private string             m_sceneToLoad = string.Empty;
  /// <summary>
  /// Mirrors the state set through ShowCursor and HideCursor, so Screen.showCursor is only assigned
  /// when the state changes.
  /// </summary>
  protected bool             m_isCursorShown = true;
  private GUIMyLoadingBar    m_loadingBar;
  private GUIMyScreenFrameFX m_screenFrameFX;
  protected GUIMyVignetteFX  m_vignetteFX;
  private AudioSource        m_audioSource;
  /// <summary>
  /// Opened by the red error button while WebRequestRetryHandler reports an error; set back to null
  /// once it reports closed.
  /// </summary>
  private GUIWindowPopupOutOfSync m_outOfSyncPopup;

  /// <summary>
  /// Called from OnGUI immediately before ApplicationLoadLevel when the pending scene load starts.
  /// </summary>
  protected abstract void BeforeSceneLoad();

  // IGUISoundHandler methods -------------------------------------------
  void GUIMyISoundHandler.PlayButtonClickSound()
  {
    // Resolves the AudioSource on first use, so a click can play before any other sound has been
    // set up.
    InitAudioSource();
    m_audioSource.PlayOneShot(MyConst.Sounds.BTN_CLICK, 0.5f);
  }

  void GUIMyISoundHandler.PlayButtonOverSound()
  { 
    InitAudioSource();
    // Hover plays at a tenth of the click volume (0.05 against 0.5).
    m_audioSource.PlayOneShot(MyConst.Sounds.BTN_OVER, 0.05f);
  }

  void GUIMyISoundHandler.PlayCustomSound(AudioClip p_clip)
  {
    // A null clip is ignored without resolving an AudioSource.
    if (p_clip != null)
    {
      InitAudioSource();
      m_audioSource.PlayOneShot(p_clip, 0.5f);
    }
  }

  // Properties ---------------------------------------------------------
  /// <summary>
  /// Gets a bool indicating if this GUI is just being started.
  /// </summary>
  protected virtual bool IsStarting
  {
    // Needs both a quality loading message and fewer than 20 frames since Awake; e.g. started at
    // frame 100, this can hold up to frame 119.
    get { return !string.IsNullOrEmpty(UtilityQuality.s_currentLoadingMessage) &&
                 m_startFrame + 20 > Time.frameCount; }
  }

  /// <summary>
  /// Gets a bool inidicating if exit dialog is shown.
  /// </summary>
  public bool IsExitDialog
  {
    // True while either the exit dialog or the out-of-sync popup is open.
    get { return m_exitDialog != null || m_outOfSyncPopup != null; }
  }

  /// <summary>
  /// Gets a bool indicating if this gui should be hidden.
  /// </summary>
  public bool IsHidden
  {
    get { return false; }
  }

  /// <summary>
  /// Gets a bool indicating if a scene is being loaded.
  /// </summary>
  public bool IsLoadingScene
  {
    get { return !string.IsNullOrEmpty(m_sceneToLoad); }
  }

  // Methods ------------------------------------------------------------
  /// <summary>
  /// Requests the given scene to be loaded.
  /// </summary>
  /// <param name="pSceneName">Scene to load.</param>
  public void LoadScene(string pSceneName)
  {
    // Only the first request sets the start time, so calling LoadScene again during a pending load
    // keeps the fade running instead of restarting it.
    if (string.IsNullOrEmpty(m_sceneToLoad))
    {
      m_sceneLoadStartTime = Time.realtimeSinceStartup;
    }

    m_sceneToLoad          = pSceneName;
    // E.g. calling this with the loaded level's own name marks a restart, but a request for Menu
    // never does.
    s_isRestartingAScene = m_sceneToLoad != "Menu" && Application.loadedLevelName == m_sceneToLoad;

    // While on _LoadingScene no new tip is picked, so the tip shown there stays the one chosen
    // before.
    if (Application.loadedLevelName != "_LoadingScene")
    {
      // The integer overload of Random.Range excludes the upper bound, so the index always stays
      // inside GAME_TIPS.
      s_gameTipIndex = Random.Range(0, GAME_TIPS.Length);
    }
  }

  // Helper methods -----------------------------------------------------
  private void InitAudioSource()
  {
    // Prefers an AudioSource on this object or its children and adds one only if none is found.
    if (m_audioSource == null)
    {
      m_audioSource = GetComponentInChildren<AudioSource>();
    }

    if (m_audioSource == null)
    {
      m_audioSource = gameObject.AddComponent<AudioSource>();
    }
  }

  // MonoBehaviour methods ----------------------------------------------
  protected virtual void Awake()
  {
    m_startFrame          = Time.frameCount;
    m_loadingBar          = new GUIMyLoadingBar();
    m_screenFrameFX     = new GUIMyScreenFrameFX();
    // A restart starts with no frame effect; otherwise the frame starts fully on and OnGUI fades
    // it down.
    m_screenFrameFX.Intensity = s_isRestartingAScene ? 0.0f : 1.0f;
    // The vignette is created only above the lowest quality level and outside the split-screen
    // scene; OnGUI checks it for null before drawing.
    if (GUIMySettings.Quality != MyConst.Quality.LEVEL_0 &&
        Application.loadedLevelName != "GameSplitScreen2Player")
      m_vignetteFX    = new GUIMyVignetteFX(this);

    // Disables OnGUI's layout pass; all drawing here uses explicit rects.
    useGUILayout          = false;
  }

  /// <summary>
  /// Handles initial quality setting.
  /// </summary>
  protected virtual void Start()
  {
    // The argument is false when the current scene is being reloaded.
    StartCoroutine(UtilityQuality.HandleQuality(!s_isRestartingAScene));
  }

  protected virtual void Update()
  {
    // Escape toggles the exit dialog: a second press discards the open one.
    if (Input.GetKeyUp(KeyCode.Escape))
    {
      if (m_exitDialog != null)
      {
        m_exitDialog = null;
      }
      else
      {
        m_exitDialog = new GUIMyExitDialog(this);
      }
    }
  }

  protected virtual void ApplicationLoadLevel(string p_levelName)
  {
    // Menu or another scene goes through _LoadingScene with the real target stored in
    // GUIStart.s_sceneToLoad; reloading the current scene loads it directly.
    if (p_levelName == "Menu" || p_levelName != Application.loadedLevelName)
    {
      GUIStart.s_sceneToLoad = p_levelName;
      // Stops this object's coroutines, including the quality handler started in Start, before
      // leaving the scene.
      StopAllCoroutines();
      Application.LoadLevel("_LoadingScene");
    }
    else
    {
      StopAllCoroutines();
      Application.LoadLevel(p_levelName);
    }
  }

  /// <summary>
  /// A restart shows a short message, a pending load a memory-clearing message, and otherwise the
  /// quality loader's current message.
  /// </summary>
  protected virtual string LoadingMessage
  {
    get
    {
      if (s_isRestartingAScene)
      {
        return "\nLOADING...";
      }
      else if (IsLoadingScene)
      {
        return "\n\nLOADING...\nclearing memory\n";
      }
      else
      {
        return UtilityQuality.s_currentLoadingMessage;
      }
    }
  }

  /// <summary>
  /// Draws the loading gui.
  /// </summary>
  protected virtual void OnGUI()
  {
    // Skin and matrix are reset at the start of each OnGUI call because drawing below changes the
    // matrix.
    GUI.skin   = MyConst.FBGUISkin;
    GUI.matrix =  MyConst.GUI_MATRIX;

    if (m_screenFrameFX != null && m_loadingBar != null)
    {
      m_screenFrameFX.Draw(this);
      if (m_vignetteFX != null) m_vignetteFX.Draw(this);
      

      // The overlay runs during start-up or a pending load; otherwise the else branch only fades
      // the screen frame.
      bool  isStartingOrLoadingScene = IsStarting || IsLoadingScene;
      float fadeIn                   = 1.0f;
      if (isStartingOrLoadingScene)
      {
        if (IsLoadingScene)
        {
          // Load scene.
          if (!IsStarting &&
               m_sceneLoadStartTime + LOAD_SCENE_FADE_TIME <= Time.realtimeSinceStartup &&
               Application.CanStreamedLevelBeLoaded(m_sceneToLoad))
          {
            BeforeSceneLoad();
            ApplicationLoadLevel(m_sceneToLoad);
          }

          if (Application.loadedLevelName != "_LoadingScene")
          {
            // fadeIn rises from 0 to 1 over the fade time, e.g. 0.5 at 0.1 s after LoadScene; on
            // _LoadingScene it stays 1 so the overlay is fully visible at once.
            fadeIn = Mathf.Clamp01((Time.realtimeSinceStartup - m_sceneLoadStartTime) / LOAD_SCENE_FADE_TIME);
          }
        }

        // Adjust GUI matrix if needed.
        if (UtilityQuality.LatestResolutionChangeFrame == Time.frameCount)
        {
          // On the frame of a resolution change the scale is rebuilt from the desired resolution
          // against the reference size, e.g. 1920 wide over a reference of 960 gives an x scale of
          // 2.
          Vector2 desiredResolution = UtilityQuality.getDesiredResolution();
          float   xScale            = desiredResolution.x / MyConst.SCREEN_WIDTH;
          float   yScale            = desiredResolution.y / MyConst.SCREEN_HEIGHT;
          GUI.matrix                = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(xScale, yScale, 1.0f));
        }

        GUI.color = Color.Lerp(Color.clear, Color.white, fadeIn);

        Rect logoRect;
        if (!s_isRestartingAScene)
        {
          GUI.Box(MyConst.Rects.FULL_SCREEN_OVERSIZED, string.Empty, "v3_black_screen");

          // The preview appears when loading a scene other than Menu or LevelEditor, or, with no
          // load pending, while starting up in any scene but Menu.
          if (
              (!string.IsNullOrEmpty(m_sceneToLoad) && m_sceneToLoad != "Menu" && m_sceneToLoad != "LevelEditor") ||
              (string.IsNullOrEmpty(m_sceneToLoad) && Application.loadedLevelName != "Menu"))
          {
            Texture2D preview = GUIMyLevelPreviewTextures.GetCached(LevelLoader.LevelToLoad);
            if (preview != null)
            {
              // Converts the texture's pixel size into GUI units, with separate factors for width
              // and height.
              var factor = (float)MyConst.SCREEN_WIDTH / (float)Screen.width;

              float previewWidth  = preview.width * factor;
              float previewHeight = preview.height * ((float)MyConst.SCREEN_HEIGHT / (float)Screen.height);

              // Height limit for the preview: 43% of the reference height minus 36.
              float LOGO_Y = MyConst.SCREEN_HEIGHT * 0.43f - 36;

              // limit preview size to stay above logo
              if (previewHeight > LOGO_Y)
              {
                // Width is scaled by the same factor so the aspect ratio is kept; e.g. a preview
                // twice the limit tall is halved both ways.
                float scale = LOGO_Y / previewHeight;
                previewWidth *= scale;
                previewHeight = LOGO_Y;
              }


              // Places the preview 28 units from the left edge and 28 above the bottom edge.
              Rect previewRect = new Rect(28, 
                                          MyConst.SCREEN_HEIGHT - 20 - 8 - previewHeight,
                                          previewWidth,
                                          previewHeight);
              // The overlay border extends 8 units past the preview on every side.
              Rect borderRect = new Rect(previewRect.xMin - 8, previewRect.yMin - 8, previewWidth + 2 * 8, previewHeight + 2 * 8);
              GUI.DrawTexture(previewRect, preview);
              GUI.Box(borderRect, string.Empty, "v3_image_overlay");
            }
          }


          // The logo is 40 units narrower than the loading bar background, half as tall as wide,
          // centered horizontally, and overlaps the bar's top by 18% of its height.
          logoRect = new Rect();
          logoRect.width = m_loadingBar.BackgroundRect.width - 40.0f;
          logoRect.height = (0.5f) * logoRect.width;
          logoRect.x = (MyConst.SCREEN_WIDTH - logoRect.width) * 0.5f;
          logoRect.y = m_loadingBar.BackgroundRect.yMin - logoRect.height * 0.82f;
          // Saves the matrix, then rotates the logo 19.5 degrees about its own center by moving it
          // to the origin, rotating and moving it back; the saved matrix is restored after
          // drawing.
          Matrix4x4 shearMatrix = GUI.matrix;
          GUI.matrix *= 
            Matrix4x4.TRS(new Vector3(logoRect.center.x, logoRect.center.y), Quaternion.identity, Vector3.one) *
            Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0.0f, 0.0f, 19.5f), Vector3.one) * 
            Matrix4x4.TRS(-new Vector3(logoRect.center.x, logoRect.center.y), Quaternion.identity, Vector3.one);
          GUI.DrawTexture(logoRect, MyConst.Textures.TEXT_LOGO);
          GUI.matrix = shearMatrix;

          if (s_gameTipIndex != -1)
          {
            GUI.Label(MyConst.Rects.GAME_TIP, "Game tip:\n" + GAME_TIPS[s_gameTipIndex], "v3_label_middle_left");
          }
        }


        // Screen frame.
        if (!s_isRestartingAScene)
        {
          // During start-up the frame stays fully on; during a load its intensity climbs with
          // elapsed time and never drops below its current value.
          if (IsStarting)
          {
            m_screenFrameFX.Intensity = 1.0f;
          }
          else
          {
            // E.g. 0.1 s after LoadScene, (0.1 / 0.2) raises the intensity to at least 0.5.
            m_screenFrameFX.Intensity = Mathf.Max(m_screenFrameFX.Intensity, (Time.realtimeSinceStartup - m_sceneLoadStartTime) / LOAD_SCENE_FADE_TIME);
          }
        }
      }
      else
      {
        // In Menu the frame eases down by at most 0.045 per frame and is clamped at its default;
        // in other scenes it drops by the unscaled frame time with no floor set here.
        if (Application.loadedLevelName == "Menu")
        {
          if (m_screenFrameFX.Intensity > GUIMyScreenFrameFX.DEFAULT_INTENSITY)
          {
            m_screenFrameFX.Intensity -= Mathf.Min(Time.unscaledDeltaTime, 0.045f);
            if (m_screenFrameFX.Intensity < GUIMyScreenFrameFX.DEFAULT_INTENSITY)
            {
              m_screenFrameFX.Intensity = GUIMyScreenFrameFX.DEFAULT_INTENSITY;
            }
          }
        }
        else
        {
          m_screenFrameFX.Intensity -= Time.unscaledDeltaTime;
        }
      }
      

      if (isStartingOrLoadingScene)
      {
        // During start-up in a normal scene the bar follows the quality loader; while the target
        // scene is still streaming, stream progress fills only the first 15% of the bar; otherwise
        // it shows a fixed 2%.
        if (IsStarting && 
            Application.loadedLevelName != "_Start" &&
            Application.loadedLevelName != "_LoadingScene" &&
            !(this is LevelLoader))
        {
          m_loadingBar.Progress = UtilityQuality.s_currentLoadingProgress;
        }
        else if (!string.IsNullOrEmpty(m_sceneToLoad) && !Application.CanStreamedLevelBeLoaded(m_sceneToLoad))
        {
          // E.g. a scene that is half streamed shows 0.5 * 0.15 = 0.075.
          m_loadingBar.Progress = Application.GetStreamProgressForLevel(m_sceneToLoad) * 0.15f;
        }
        else
        {
          m_loadingBar.Progress = 0.02f;
        }

        m_loadingBar.Draw(this);

        GUI.color = Color.Lerp(Color.white, Color.clear, fadeIn);
      }
    }

    if (IsHidden)
      return;

    // The red error button appears only while no popup is open; clicking it opens the out-of-sync
    // popup.
    if (m_outOfSyncPopup == null && WebRequestRetryHandler.Instance.IsError &&
        GUI.Button(MyConst.Rects.WEB_REQUEST_RETRY_HANDLER_ERROR_BUTTON, string.Empty, "v3_btn_help_red"))
    {
      m_outOfSyncPopup = new GUIWindowPopupOutOfSync(this);
    }

    if (m_outOfSyncPopup != null)
    {
      // A closed popup is dropped before drawing, so it is not drawn again.
      if (m_outOfSyncPopup.IsClosed)
      {
        m_outOfSyncPopup = null;
      }
      else
      {
        m_outOfSyncPopup.Draw();
      }
    }

    if (m_exitDialog != null)
    {
      m_exitDialog.Draw(this);
      // The exit dialog is drawn once more in the frame it closes, and only then discarded.
      if (m_exitDialog.IsClosed)
      {
        m_exitDialog = null;
      }
    }
  }

  /// <summary>
  /// Shows the cursor.
  /// </summary>
  protected void ShowCursor()
  {
    // Screen.showCursor is written only when the tracked state changes.
    if (!m_isCursorShown)
    {
      Screen.showCursor = true;
    }
    m_isCursorShown = true;
  }

  /// <summary>
  /// Hides the cursor.
  /// </summary>
  protected void HideCursor()
  {
    if (m_isCursorShown)
    {
      Screen.showCursor = false;
    }
    m_isCursorShown = false;
  }
}
