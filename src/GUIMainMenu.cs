/*
 * Drives the main menu scene: Start registers the static instance and builds one window object per
 * menu window type. It opens the window named by the static window type, which outlives scene
 * loads, then loads the first database level as a backdrop and tries an automatic login from
 * stored credentials. Each Update spawns a replay of a randomly chosen recorded run, rebuilds
 * windows queued by RebuildWindow, and updates the current window. It also checks for character
 * unlocks on a timer and, after login, requests the global rank once. OnGUI applies camera
 * settings once, draws the ranking button on the main window, then draws the current window.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keys for m_windows; initWindows registers a window for every value except GLOBAL_RANKING.
/// </summary>
public enum GUIWindowType
{
    MAIN = 0,
    PLAY,
    LOGIN,
    SETTINGS,
    CONTROLS,
    CREDITS,
    COMMUNITY_LEVELS,
	GLOBAL_RANKING,
}

/// <summary>
/// Mother of all graphical user interfaces.
/// Handles all main window batches and their sub popup windows.
/// </summary>
public class GUIMainMenu : GUIBase
{
    /// <summary>
    /// Seconds between character-unlock checks, measured in real time so the timer still advances
    /// when timeScale is zero.
    /// </summary>
    private const float UNLOCK_CHECK_PERIOD = 1.5f;

    /// <summary>
    /// Terrain texture arrays handed to LE_SaveLoad when Start deserializes the backdrop level.
    /// </summary>
    [SerializeField]
    private LE_TerrainTextureConfig TERRAIN_TEXTURE_CONFIG;

    /// <summary>
    /// Set in Start; a second menu logs an error but still overwrites it.
    /// </summary>
    private static GUIMainMenu s_instance = null;

    /// <summary>
    /// Static so it survives scene loads; Start clears it so the bonus overlay does not reappear.
    /// </summary>
    private static GUILevelAchievements s_lastLevel;

    /// <summary>
    /// Filled by initWindows; lookups use the indexer, so an unregistered type throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<GUIWindowType, GUIMyWindowBase> m_windows = new Dictionary<GUIWindowType, GUIMyWindowBase>();

    /// <summary>
    /// Types waiting for Rebuild in the next Update; RebuildWindow keeps entries unique.
    /// </summary>
    private List<GUIWindowType> m_rebuildWindows = new List<GUIWindowType>();

    /// <summary>
    /// Lets Update reset the menu camera only the first time a non-MAIN window is active.
    /// </summary>
    private bool m_isFirstCharLoading = true;

    /// <summary>
    /// Created lazily in Update rather than in Start.
    /// </summary>
    private PlayerReplayWorker m_menuReplay = null;

    /// <summary>
    /// Static, so a value set before the menu scene loads decides which window Start opens.
    /// </summary>
    private static GUIWindowType s_currentWindowType = GUIWindowType.MAIN;

	/// <summary>
	/// Holds the global ranking button, filled when the server reply arrives and drawn in OnGUI.
	/// </summary>
	private GUIMyContainer m_rankingGUI = new GUIMyContainer();

    /// <summary>
    /// Current GUI window that is currently handled in the menu.
    /// </summary>
    private GUIMyWindowBase m_currentWindow;

    private bool m_isMainMenuCameraSettingsApplied;

	/// <summary>
	/// Set before the server request so it is sent only once per menu instance.
	/// </summary>
	private bool m_isGlobalRankingLoaded;

	/// <summary>
	/// Starts at zero, so the first Update runs an unlock check immediately.
	/// </summary>
	private float m_nextUnlockCheckTime;

    /// <summary>
    /// Instance of the main menu.
    /// </summary>
    public static GUIMainMenu Instance
    {
        get { return s_instance; }
    }

    public GUILevelAchievements LastLevelAchievements
    {
        get { return s_lastLevel; }
        set { s_lastLevel = value; }
    }

    public static GUIWindowType CurrentWindowType
    {
        get { return s_currentWindowType; }
    }

    public GUIMyWindowBase GetWindow(GUIWindowType type)
    {
        return m_windows[type];
    }

    /// <summary>
    /// Changes only the static type, not m_currentWindow, so it takes effect the next time Start
    /// picks the window.
    /// </summary>
    public static void SetComeBackWindowType(GUIWindowType type)
    {
        s_currentWindowType = type;
    }

    /// <summary>
    /// Both fields must change together: m_currentWindow drives Update and Draw, while the static
    /// type drives the ranking button and the character camera.
    /// </summary>
    public void SetNextWindow(GUIWindowType type)
    {
        m_currentWindow = m_windows[type];
        s_currentWindowType = type;
    }

    protected override void BeforeSceneLoad()
    {
        if (m_windows != null)
        {
            foreach (GUIMyWindowBase window in m_windows.Values)
            {
                if (window != null)
                {
                    window.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// Deferred: Update performs the Rebuild and clears the queue, so each window is rebuilt at
    /// most once per frame.
    /// </summary>
    public void RebuildWindow(GUIWindowType type)
    {
        if (!m_rebuildWindows.Contains(type))
        {
            m_rebuildWindows.Add(type);
        }
    }

    /// <summary>
    /// Passed to the login window as its logged-in callback.
    /// </summary>
    private void OnLoggedIn()
    {
        RebuildWindow(GUIWindowType.LOGIN);
        RebuildWindow(GUIWindowType.MAIN);
        RebuildWindow(GUIWindowType.PLAY);
    }

    protected override void Start()
    {
        base.Start();

        // Increase the vignette effect when coming from gameplay to menu.
        if (m_vignetteFX != null)
        {
            m_vignetteFX.Intensity = 2;
        }

        m_isCursorShown = false;
        ShowCursor();

        UtilityGhost.OnMainMenuLoaded();

        PlayerController.GameOverMessage = null;

        // Allow using overridden OnGUI functions.
        useGUILayout = true;

        MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_DEFAULT);

        Time.timeScale = 1;

        // A duplicate is only logged; the newer menu replaces the instance.
        if (s_instance != null)
        {
            Debug.LogError("GUIMainMenu: Instance already set!");
        }

        s_instance = this;

        initWindows();

        // initWindows must run first, otherwise this lookup throws.
        m_currentWindow = m_windows[s_currentWindowType];

        // Reset bonus achievements overlay.
        if (s_lastLevel != null)
        {
            s_lastLevel = null;
        }

        // Call this function again to have the car body at initial position and rotation, because time scale was
        // zero before calling this.
        CameraSpeedHandlers.Instance.ResetBodiesAndCameras();

        MusicPlayer.Instance.Play();

        // Loads the first level of the database as the menu backdrop; the callback deserializes
        // it, cleans it for play and removes its start position.
        UtilityLevelSerialization.LoadLevel(
            GUILevelDatabase.Instance.GetLevelName(0), true, true, false, p_data =>
            {
                // Load level data.
                LE_SaveLoad.LoadedLevel loadedLevel = LE_SaveLoad.LoadLevelDataFromByteArray(
                    p_data.Data,
                    TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURES,
                    TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURE_SIZES,
                    TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURE_OFFSETS);

                // Clean level for playing.
                LevelLoader.CleanLevel(loadedLevel);

                // Destroy start position. It should not be used for main menu scene.
                Destroy(GameObject.Find("Objects/GameLogic/PlayerStartPosition"));
            }
        );

        // Runs after initWindows because it needs the login window.
        tryAutoLogin();
    }

    /// <summary>
    /// The static flag is set only when both name and password are stored, so a menu without saved
    /// credentials tries again on its next load.
    /// </summary>
    private void tryAutoLogin()
    {
        if (GUIWindowLogin.IsAutoLoginExecuted) return;

        string name = DB.GetString(DBVars.AccountName);
        string pass = DB.GetString(DBVars.AccountPass);

        if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(pass))
        {
            GUIWindowLogin.IsAutoLoginExecuted = true;
            (GetWindow(GUIWindowType.LOGIN) as GUIWindowLogin).OnLoginBtn(name, pass, false);
        }
    }

    void checkAutoLogin()
    {
    }

    /// <summary>
    /// Dictionary.Add throws on duplicate keys, so this must run once per instance; the login
    /// window gets a success callback that opens PLAY.
    /// </summary>
    private void initWindows()
    {
        m_windows.Add(GUIWindowType.MAIN, new GUIWindowMain(this));
        m_windows.Add(GUIWindowType.PLAY, new GUIWindowPlay(this));
        m_windows.Add(GUIWindowType.LOGIN, new GUIWindowLogin(this, () =>
        {
            SetNextWindow(GUIWindowType.PLAY);
        }, OnLoggedIn));
        m_windows.Add(GUIWindowType.SETTINGS, new GUIWindowSettings(this));
        m_windows.Add(GUIWindowType.CONTROLS, new GUIWindowControls(this));
        m_windows.Add(GUIWindowType.CREDITS, new GUIWindowCredits(this));
        m_windows.Add(GUIWindowType.COMMUNITY_LEVELS, new GUIWindowCommunityLevels(this));
    }

    private void removeWindows()
    {
        m_windows.Clear();
    }

    /// <summary>
    /// Event handler for close highscores popup button.
    /// </summary>
    private void OnHighscoresCloseBtn()
    {
        // Does nothing when the current window has no popup.
        if (m_currentWindow.Popup != null)
        {
            m_currentWindow.Popup.Close();
        }
    }

    protected override void Update()
    {
        // Call base GUIBase class implementation of the update function.
        base.Update();

        // Init menu replay when needed.
        if (m_menuReplay == null)
        {
            // Because Unity compares destroyed objects equal to null, a new replay is created if
            // the previous one was destroyed.
            m_menuReplay = new GameObject("MenuReplay").AddComponent<PlayerReplayWorker>();
            // The integer Random.Range excludes its maximum, so with 3 replays the index is 0, 1
            // or 2.
            m_menuReplay.Init(GUIMainMenuReplays.REPLAYS[UnityEngine.Random.Range(0,
                GUIMainMenuReplays.REPLAYS.Length)]);

            GameObject model = UtilityPlayer.InstantiatePlayerModel(
                DatabaseHelper.GetModelResourcePath(m_menuReplay.ModelID), GUIMySettings.Quality);
            model.transform.parent = m_menuReplay.transform;

            m_menuReplay.Play(model);

            // Save trail after menu replay.
            if (GUIMySettings.Quality != MyConst.Quality.LEVEL_0)
            {
                m_menuReplay.OnFinish += OnReplayFinish_SaveTrail;
            }
        }

        // Rebuild windows when needed.
        if (m_rebuildWindows.Count > 0)
        {
            foreach (GUIWindowType type in m_rebuildWindows)
            {
                m_windows[type].Rebuild();
            }

            m_rebuildWindows.Clear();
        }

        // Animate character.
        if (s_currentWindowType != GUIWindowType.MAIN && m_isFirstCharLoading)
        {
            MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_DEFAULT);
            m_isFirstCharLoading = false;
        }

        m_currentWindow.Update();

        // Unlock check for new characters and show popup.
        if (!m_currentWindow.IsPopupDrawn)
        {
            if (m_nextUnlockCheckTime <= Time.realtimeSinceStartup)
            {
                UtilityGUI.CheckForCharacterUnlocksAndShowPopup(this, m_currentWindow);
            }
            else if (PlayerLevel.IsNextLevel)
            {
                A_Analytics.Instance.LogEvent("lvl", "#", DB.GetInt(DBVars.Level));
                PlayerLevel.IsNextLevel = false;
            }
        }

        checkAutoLogin();

		// Check for loading global ranking.
		if (!m_isGlobalRankingLoaded && isGlobalRankingUnlocked)
		{
			// Set before the asynchronous request so later frames do not send another one.
			m_isGlobalRankingLoaded = true;

			// Load global ranking.
			PlayerGlobalRank.LoadFromServer(this, (p_globalRank, p_globalXPSum) =>
			{
				// Draw global ranking.
				Rect rect = new Rect(0, 0, 0, 132);
				// Height 132 gives width 132 × 3.05 = 402.6, placed at the top-left corner.
				rect.width = rect.height * 3.05f;
				m_rankingGUI.Add(new GUIMyButton(rect, "Global Ranking:\n<size=26>"
					+ p_globalRank + " with " + p_globalXPSum + "XP</size>", () =>
				{
					// Int32.Parse runs only on click and throws FormatException if the XP sum is
					// not an integer.
					m_currentWindow.SetPopup(new GUIWindowHighscoresPopup(this, m_currentWindow, 
						WebDatabase.GlobalRankTableName, false, Int32.Parse(p_globalXPSum)));
				}, true, "v3_btn_ranking"));
			});
		}

        // Set next unlock check time.
        if (m_nextUnlockCheckTime <= Time.realtimeSinceStartup)
        {
            m_nextUnlockCheckTime = Time.realtimeSinceStartup + UNLOCK_CHECK_PERIOD;
        }
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        // Hidden, starting or exit-dialog states draw nothing, including the current window.
        if (IsHidden)
        {
            return;
        }

        if (IsStarting)
        {
            return;
        }

        if (IsExitDialog)
        {
            return;
        }

        if (!m_isMainMenuCameraSettingsApplied)
        {
            m_isMainMenuCameraSettingsApplied = true;

            // Improve performance by disabling skybox and fog effects.
            if (GUIMySettings.Quality != MyConst.Quality.LEVEL_2)
            {
                Camera.main.clearFlags = CameraClearFlags.Depth;
                Camera.main.farClipPlane = 675;
                RenderSettings.fog = false;
            }
        }

		if (isGlobalRanking)
		{
			// GUI.enabled is saved and restored so disabling the ranking button behind a popup
			// does not disable the current window.
			bool isGUIEnabled = GUI.enabled;

			if (m_currentWindow.IsPopupDrawn)
			{
				GUI.enabled = false;
			}

			m_rankingGUI.Draw(this);

			GUI.enabled = isGUIEnabled;
		}

		m_currentWindow.Draw();
    }

    private void OnReplayFinish_SaveTrail()
    {
        if (m_menuReplay != null)
        {
            // Unsubscribes first so the trail is detached at most once.
            m_menuReplay.OnFinish -= OnReplayFinish_SaveTrail;

            if (this != null && gameObject != null && m_menuReplay.Model != null)
            {
                MT_MeshTrail.MT_MeshTrailRenderer trail = m_menuReplay.Model.GetComponentInChildren
                    <MT_MeshTrail.MT_MeshTrailRenderer>();

                if (trail != null)
                {
                    // Unparenting keeps the trail alive when the model goes; it is destroyed after
                    // the quality value times 35 seconds, e.g. 2 gives 70 s.
                    trail.transform.parent = null;
                    Destroy(trail.gameObject, GUIMySettings.Quality * 35);
                }
            }
        }
        else
        {
            Debug.LogError("GUIMainMenu: m_menuReplay cannot be null here!");
        }
    }

	private bool isGlobalRankingUnlocked
	{
		get
		{
			// Needs a name/password or Facebook login in addition to the database unlock.
			return (WebDatabase.IsNamePassLogin || WebDatabase.IsFacebookLogin) && DatabaseHelper.IsGlobalRankingUnlocked;
		}
	}

	private bool isGlobalRanking
	{
		// The ranking button appears only on the MAIN window.
		get { return isGlobalRankingUnlocked && s_currentWindowType == GUIWindowType.MAIN; }
	}
}
