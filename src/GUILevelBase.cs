/*
 * Base behaviour for a playable level scene: it registers itself as the single static instance,
 * builds the level and replay windows, and drives the opening sequence of an optional controls
 * popup followed by a countdown popup. Each frame it tracks cursor idleness and frame rate, shows
 * a game-over popup once the level fails, and shows the level-end popup once when it finishes.
 * OnGUI draws the login, replay or level window and pauses or resumes time from the popup and
 * force-pause state, creating the ghost replay on the first unpaused frame. Restart, continue and
 * menu methods update stored playtime and the static level achievements before loading a scene.
 */
using UnityEngine;
using Rewired;
using System.Collections;
using System.Collections.Generic;

public abstract class GUILevelBase : GUIBase
{
	private const float HIDE_CURSOR_AFTER_TIME = 1.5f;
	private const int MIN_FPS = 23;
	private const float MIN_FPS_TIME_BEFORE_MESSAGE = 5f;

	/// <summary>
	/// Names of local community levels not yet picked by the random-continue button, so picks do
	/// not repeat until the list runs out and is refilled.
	/// </summary>
	private static List<string> s_rndLvlShuffle = new List<string>();

	protected bool m_forcePause = false;
	protected bool m_forceContinueAfterFinish = false;
	private bool m_isPaused = false;

	private static GUILevelBase s_instance = null;

	protected Vector3 m_lastMousePosition = Vector3.zero;
	protected float m_cursorInactiveTime = 0;
	/// <summary>
	/// Seconds since the last one-second window with more than MIN_FPS frames; OnGUI shows the
	/// low-FPS warning once this reaches MIN_FPS_TIME_BEFORE_MESSAGE.
	/// </summary>
	private float m_minFPSTime = 0f;

	protected static GUILevelAchievements s_levelAchievements = null;
	public float LevelTime = 60;
	public float GoldTime = 45;
	public int GoldScore = 150000;

	private int m_FPSCounter = 0;
	private float m_timePassed = 0;

	/// <summary>
	/// Accumulated Time.deltaTime since this level started, used to move a newly created ghost to
	/// the current point of the run.
	/// </summary>
	private float m_timeSinceLevelStart = 0;

	public PlayerController[] Players = new PlayerController[0];

	protected GUIWindowLevel m_levelWindow = null;
	public GUIWindowLevel LevelWindow { get { return m_levelWindow; } }

	protected GUIWindowReplay m_replayWindow = null;

    protected bool m_isGhostCreated = false;
	protected PlayerReplayWorker m_ghost = null;
	protected GUIMyElementBase[] m_ghostTexts = null;

	protected GUIWindowLogin m_loginWindow = null;
	protected bool m_isLoginWindowOpen = false;
	protected bool m_isLevelFileHashValid = false;
	public bool IsLevelFileHashValid { get { return m_isLevelFileHashValid; } set { m_isLevelFileHashValid = value; } }
	protected bool m_isLevelEndDialogsShown = false;

	private static bool s_wasAnyLevelEnded = false;

	public abstract GUILevelEndBase LevelEndGUI { get; }

	public abstract bool IsLevelFinished { get; protected set; }
	public abstract bool IsTrickLevel { get; }

    public abstract string GetHighscoresTablePostfix();

	/// <summary>
	/// Linear search by reference; returns -1 when the controller is not in Players.
	/// </summary>
	public int GetPlayerIndex(PlayerController p_ctrl)
	{
		for (int i = 0; i < Players.Length; i++)
		{
			if (Players[i] == p_ctrl)
				return i;
		}
		return -1;
	}

	protected abstract void OnLevelEnd(PlayerController p_playerCtrl);

	protected string m_gameOverMessage = null;

	public virtual void OnPlayerDeath (string p_gameOverMessage, EPlayers p_playerIndex)
	{
		m_gameOverMessage = p_gameOverMessage;
	}
	/// <summary>
	/// A level counts as failed as soon as any game-over message has been stored, including an
	/// empty string; only null means not failed.
	/// </summary>
	public virtual bool IsLevelFailed { get { return (m_gameOverMessage != null); } }

	public bool ForcePause
	{
		get{ return m_forcePause; }
		set{ m_forcePause = value; }
	}

	protected GUILevelBase()
	{

	}
	public static GUILevelBase InstanceLevelBase
	{
		get { return s_instance; }
	}
	/// <summary>
	/// The setter warns when overwriting a non-null value, so code switching levels clears
	/// s_levelAchievements first, as Continue does.
	/// </summary>
	public static GUILevelAchievements LevelAchievements
	{
		get
		{
			return s_levelAchievements;
		}
		set
		{
			if (s_levelAchievements != null)
				Debug.LogWarning("GUILevelBase: Set LevelAchievements: s_levelAchievements was not null!");
			s_levelAchievements = value;
		}
	}
	public static bool IsLevelAchievementsSet
	{
		get { return s_levelAchievements != null; }
	}
	public static bool WasAnyLevelEnded
	{
		get { return s_wasAnyLevelEnded; }
	}

    public void EndLevel(PlayerController p_playerCtrl)
	{
		s_wasAnyLevelEnded = true;
		OnLevelEnd(p_playerCtrl);
	}
	public bool IsReplayable
	{
		// Only these two single-player level types load ghost data and create ghosts.
		get { return this is GUIRaceLevelSingle || this is GUITrickLevelSingle; }
	}

	/// <summary>
	/// -1 as the old score means none exists yet. Race levels need a strictly lower score (old 50,
	/// new 48 is better); other levels accept any score not below the old one, so an equal score
	/// also counts as better.
	/// </summary>
	public bool IsBetterScore(int pOldScore, int pNewScore)
	{
		if (this is GUIRaceBase)
			return pOldScore == -1 || pOldScore > pNewScore;
		return pOldScore == -1 || !(pOldScore > pNewScore);
	}

	protected override void BeforeSceneLoad()
	{
		if (m_levelWindow != null) m_levelWindow.Destroy();
		if (m_replayWindow != null) m_replayWindow.Destroy();
	}

    protected override void Awake()
	{
		base.Awake();

		// Only one instance per scene is expected; a second one logs an error and replaces the
		// static reference.
		if (s_instance != null)
			Debug.LogError("GUILevelBase: this level has multiple instances of this class!");
		s_instance = this;

		if (IsReplayable)
        {
            UtilityGhost.OnReplayableLevelLoaded();
            UtilityGhost.RequestGhostData(this, null);
        }
        
        // The HUD is shown only when level achievements exist and a specific ghost is set.
        bool showHud = s_levelAchievements != null && s_levelAchievements.IsSpecificGhostSet;
		m_levelWindow = new GUIWindowLevel(this, showHud);
        m_replayWindow = new GUIWindowReplay(this);

		// The controls popup appears only on a fresh start of a level that has controls to show,
		// not after a restart.
		if (s_levelAchievements != null && !s_levelAchievements.IsRestarted &&
			s_levelAchievements.ControlsToShow != null)
		{
			GUIMyContainer buttonContainer = new GUIMyContainer();
			buttonContainer.Add(s_levelAchievements.ControlsToShow);

			Rect buttonRect = new Rect(s_levelAchievements.ControlsToShow.rect);
			// Anchors the play button to the bottom edge of the screen, 10 units above it, and
			// sizes it as a circle button.
			buttonRect.yMin = MyConst.SCREEN_HEIGHT - MyConst.BTN_SIZE_CIRCLE - 10;
			buttonRect.xMin = buttonRect.width - 47.5f - 10;
			buttonRect.width = MyConst.BTN_SIZE_CIRCLE;
			buttonRect.height = MyConst.BTN_SIZE_CIRCLE;

			GUIWindowPopupControls howToPopup = new GUIWindowPopupControls(this, buttonContainer);
			
			buttonContainer.Add(new GUIMyButton(buttonRect, "",
				delegate() { howToPopup.Close(); },
				true,
				"v3_btn_play"));

			s_levelAchievements.ControlsToShow.SetBlackScreen(true);
			// The popup stays disabled until ForceHowToWatch enables it, so the controls cannot be
			// dismissed straight away.
			howToPopup.IsEnabled = false;
			StartCoroutine(ForceHowToWatch(howToPopup));
			
			m_levelWindow.SetPopup(howToPopup);
			// Closing the controls popup leads into the countdown popup.
			m_levelWindow.OnPopupClose += OnPopupCloseOpenCountdown;
		}

		// With no controls popup the countdown starts at once; with one, time is paused until it
		// closes.
		if (!m_levelWindow.IsPopupDrawn)
			OnPopupCloseOpenCountdown();

		if (m_levelWindow.IsPopupDrawn)
			PauseGame();

        PlayerReplay.Reset();
    }

	/// <summary>
	/// Keeps the controls popup disabled for at least 25 frames (fallback from 2000 down to 1975)
	/// and at least 3.25 seconds of real time, and stops after 2000 frames whatever the time. Any
	/// frame longer than 0.3 s counts only as 0.3 s: a 1.3 s scene-load frame moves startTime
	/// forward by 1.0 s.
	/// </summary>
	private IEnumerator ForceHowToWatch(GUIMyWindowPopupBase pHowToPopup)
	{
		int fallback = 2000;
		float deltaTime = 0f;
		float lastTime = Time.realtimeSinceStartup, startTime = Time.realtimeSinceStartup;

		while ((fallback > 1975 || Time.realtimeSinceStartup - startTime < 3.25f) && fallback > 0)
		{
			deltaTime = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;

			// remove frames which produce high deltas, like scene loads
			if (deltaTime > 0.3f)
				startTime += deltaTime - 0.3f;

			--fallback;
			yield return new WaitForEndOfFrame();
		}

		// Re-enables the popup and clears the black screen that Awake turned on.
		if (pHowToPopup != null)
		{
			pHowToPopup.IsEnabled = true;
			s_levelAchievements.ControlsToShow.SetBlackScreen(false);
		}
		else Debug.LogError("ForceHowToWatch: Popup is null!");
		
		yield break;
	}

	protected override void Start()
	{
		base.Start();

		// Clears the cursor flag before ShowCursor so the cursor is shown again at level start.
		m_isCursorShown = false;
		ShowCursor();

		AudioListener.volume = GUIMySettings.Volume;

		// Requires LevelAchievements to be set before the level starts, since it is dereferenced
		// here without a null check.
		s_levelAchievements.StartLevel(GoldTime, GoldScore);

        if (Players.Length == 1)
        {
            // Add first joystick controller to player 1 if it doesn't have one.
            if (ReInput.controllers.joystickCount > 0 && ReInput.players.GetPlayer(0).controllers.joystickCount == 0)
            {
                ReInput.players.GetPlayer(0).controllers.AddController(ReInput.controllers.Joysticks[0], false);
                UtilityRewired.LoadAllMaps();
            }
        }
        else
        {
            // In multiplayer, model selection stays enabled until the countdown popup closes,
            // where OnCountdownPopupClose turns it off.
            for (int i = 0; i < Players.Length; ++i)
                Players[i].IsModelSelectionEnabled = true;
            if (Players.Length > 2)
                m_levelWindow.EnableSmallMenu();
        }
        // Single-player levels clear the random community-level list.
        if (Players.Length < 2)
			s_rndLvlShuffle.Clear();
	}

	protected override void Update()
	{
		base.Update();

        Vector3 mousePosition = Input.mousePosition;
        // Moving the mouse, an open popup or the exit dialog resets the idle timer, so the cursor
        // is hidden only after 1.5 s without any of these.
        if (m_lastMousePosition != mousePosition || m_levelWindow.IsPopupDrawn || IsExitDialog == true)
        {
            m_cursorInactiveTime = 0;
            m_lastMousePosition = mousePosition;
        }
        else
        {
            m_cursorInactiveTime += Time.deltaTime;
        }

        if (m_cursorInactiveTime < HIDE_CURSOR_AFTER_TIME)
        {
            ShowCursor();
        }
        else
        {
            HideCursor();
        }

        m_FPSCounter++;
		m_timeSinceLevelStart += Time.deltaTime;
		m_timePassed += Time.deltaTime;
		m_minFPSTime += Time.deltaTime;

		// Each one-second window counts its frames; with 24 or more the low-FPS timer resets, with
		// 23 or fewer it keeps growing.
		if (m_timePassed >= 1f)
		{
			if (m_FPSCounter > MIN_FPS)
				m_minFPSTime = 0f;
			
			m_timePassed = 0f;
			m_FPSCounter = 0;
		}
        // The restart menu button works only while the level window is enabled.
        if(m_levelWindow.IsEnabled)
        {
            bool continueBtnPressed, restartBtnPressed;
            PlayerInputRewired.GetMenuButtons(out continueBtnPressed, out restartBtnPressed);
            if (restartBtnPressed)
                RestartLevel();
        }

        // dead player
		if (IsLevelFailed && !m_levelWindow.IsPopupDrawn && !IsLoadingScene)
		{
			GUIMyText gameOverText = null;
			if (m_gameOverMessage != null)
			{
				string msg = m_gameOverMessage;

				if(UtilityPlatform.IsKeyboardSupported)
				{
					msg += "\n(hit 'R' to restart)";
				}

				gameOverText = new GUIMyText(MyConst.MF_POPUP_BIG_RECT, msg, "v3_popup_text_big_fail");
			}
            GUIWindowPopupCircleButtons popup = new GUIWindowPopupCircleButtons(this, MyConst.MF_POPUP_BIG_RECT, "Game Over", gameOverText,
				GUIWindowPopupCircleButtons.ButtonType.HOME, GUIWindowPopupCircleButtons.ButtonType.RESTART);
				
			popup.AddOnButtonFunction(GUIWindowPopupCircleButtons.ButtonType.HOME, this.LoadMainMenuOrEditor);
            popup.AddOnButtonFunction(GUIWindowPopupCircleButtons.ButtonType.RESTART, this.RestartLevel);
			m_levelWindow.SetPopup(popup);
        }

		// The flag makes the level-end popup show only once per level.
		if (!m_isLevelEndDialogsShown && IsLevelFinished)
		{
			m_isLevelEndDialogsShown = true;
			LevelEndGUI.ShowLevelEndPopup();
		}
        // Replay Ghost
		if (PlayerReplay.IsPlaying)
        { 
            m_replayWindow.Update();

        }else
        {
            m_levelWindow.Update();
        }
    }
	
	/// <summary>
	/// Clears the static achievements before assigning the next level, which keeps the setter's
	/// warning silent, then reloads the current scene with the next level queued in LevelLoader.
	/// </summary>
	public void Continue(GUILevelAchievements p_nextLevel)
	{
		s_levelAchievements = null;
        PlayerReplay.Reset();
        UtilityGhost.OnMainMenuLoaded();
        PlayerController.GameOverMessage = null;
		p_nextLevel.BeforeLoadLevel(LevelLoader.GUIToLoad);
		LevelAchievements = p_nextLevel;
		LevelLoader.SetLevelToLoad(p_nextLevel.LevelName, LevelLoader.GUIToLoad);
		LoadScene(Application.loadedLevelName);
	}

	protected override void OnGUI()
	{
		base.OnGUI();

		if (IsHidden)
			return;

		if (IsExitDialog)
			return;

		if (IsLoadingScene || IsStarting)
			return;
		
		// The low-FPS hint is shown only when quality or resolution settings are above their
		// lowest values.
		if (GUIMySettings.Quality != MyConst.Quality.LEVEL_0 || GUIMySettings.ScreenResolution > 1)
		{
			if (m_minFPSTime >= MIN_FPS_TIME_BEFORE_MESSAGE)
			{
				// Fades the warning in over one second: at m_minFPSTime 5.5 the alpha is 0.5.
				float alpha = Mathf.Min (1f, m_minFPSTime - MIN_FPS_TIME_BEFORE_MESSAGE);
				GUI.color = new Color(1f, 1f, 1f, alpha);
				GUI.Label(new Rect(10f, MyConst.Rects.TIMER.yMax + 95f + 10f, 425f, 20f), "<size=19>LOW FPS: try low quality in settings</size>", "v3_popup_text_big_fail");
				GUI.color = Color.white;
			}
		}

		if (m_isLoginWindowOpen)
			m_loginWindow.Draw();
		else if (PlayerReplay.IsPlaying)
			m_replayWindow.Draw();
		else
		{
			m_levelWindow.Draw();

			// Time stays paused while a pause is forced or a non-failure popup is open. An
			// exception is made when m_forceContinueAfterFinish is set and the level is finished.
			// A failed level is not paused, so its game-over popup appears over a running game.
			if ((!(m_forceContinueAfterFinish && IsLevelFinished)) &&	//if finished but in multi mode: don't pause
				(m_forcePause || (m_levelWindow.IsPopupDrawn && !IsLevelFailed)))
				PauseGame();
			else
			{
				ContinueGame();
                // The ghost is created once, on the first frame the game actually runs, so it
                // starts after the opening popups.
                if ( ! m_isGhostCreated)
                {
                    m_isGhostCreated = true;
                    CreateGhost();
                }
            }
		}
	}

	private void OnPopupCloseOpenCountdown()
	{
		// Unsubscribes itself first so that closing the countdown popup does not open another
		// countdown.
		m_levelWindow.OnPopupClose -= OnPopupCloseOpenCountdown;
		m_levelWindow.SetPopup(new GUIWindowCountdownPopup(this));
		m_levelWindow.OnPopupClose += OnCountdownPopupClose;
	}
	private void OnCountdownPopupClose()
	{
        m_levelWindow.OnPopupClose -= OnCountdownPopupClose;
        // Iterates Players in reverse, turning model selection off for each one.
        for (int i = Players.Length; --i >= 0;)
        	Players[i].IsModelSelectionEnabled = false;
	}

	public string GetHighscoresTableName()
	{
        return LevelLoader.LevelToLoad + GetHighscoresTablePostfix();
	}

	public virtual void OnLevelWasLoaded(int level)
	{
		IsLevelFinished = false;
		m_gameOverMessage = null;

		// An explicit pause is kept across a scene load; otherwise normal time resumes.
		if (!m_isPaused)
			Time.timeScale = 1;

		GUIMySound.GUISoundButtonOnLevelWasLoaded();
	}

	public void OnHighscoresRestartBtn()
	{
		RestartLevel();
	}

	public void OnHighscoresCloseBtn()
	{
		LoadMainMenuOrEditor();
	}

	public void OnHighscoresContinueBtn()
	{
		// Continues only when the database returns an index within its level list, otherwise it
		// logs an error.
		int nextLevelIndex = GUILevelDatabase.Instance.GetNextLevelIndex();
		if (nextLevelIndex >= 0 && nextLevelIndex < GUILevelDatabase.Instance.LevelCount)
		{
			Continue(GUILevelDatabase.Instance.GetLevels()[nextLevelIndex]);
		}
		else
		{
			Debug.LogError("GUILevelBase: OnHighscoresContinueBtn: no level to continue found! Next level index: '" + nextLevelIndex + "'");
		}
	}

	public void OnHighscoresContinueRndCommunityLevelBtn()
	{
		// select random community level
    	string[] rndLevelNames = UtilityPlatformIO.GetFileNames(Urls.LOCAL_LEVEL_ROOT_FILEPATH, "*" + Urls.LEVEL_DATA_FILE_EXTENSION, Urls.LEVEL_DATA_FILE_EXTENSION);
		// Refills the list from the local level files only after it has been emptied, so each
		// level is picked once per round.
		if (s_rndLvlShuffle.Count == 0)
			s_rndLvlShuffle.AddRange(rndLevelNames);
		int randomIndex = UnityEngine.Random.Range(0, s_rndLvlShuffle.Count);
		string randomName = s_rndLvlShuffle[randomIndex];
		s_rndLvlShuffle.RemoveAt(randomIndex);

		// A pick that matches the level just played is discarded and replaced by the entry at the
		// same index wrapped to the shorter list; if nothing else is left, the player goes to the
		// community levels menu.
		if (randomName == LevelLoader.LevelToLoad)
		{
			if (s_rndLvlShuffle.Count > 0)
			{
				randomIndex %= s_rndLvlShuffle.Count;
				randomName = s_rndLvlShuffle[randomIndex];
				s_rndLvlShuffle.RemoveAt(randomIndex);
			}
			else
			{
				OnHighscoresContinueWithCommunityLevelsBtn();
				return;
			}
		}
		
		GUILevelAchievements nextLevel = GUILevelDatabase.Instance.GetCustomLevel(randomName);
		Continue(nextLevel);
	}

	private void OnHighscoresContinueWithCommunityLevelsBtn()
	{
		GUIMainMenu.SetComeBackWindowType(GUIWindowType.COMMUNITY_LEVELS);
		LoadMainMenuOrEditor();
	}

	private void PrepareAndLoadScene(string p_scene)
	{
		// Clears the static achievements and replay state before leaving the level, so the next
		// level starts without them.
		s_levelAchievements = null;
		PlayerReplay.Reset();
		LoadScene(p_scene);
		if (AdsManager.Instance != null)
			AdsManager.Instance.OnBeforeLoadMenuLevel();
	}

	/// <summary>
	/// Restart is ignored while the login window is open. Only unfinished levels add their load
	/// time to the stored playtime here, because GUILevelEndBase.OnLevelEnded already adds the
	/// level time for finished levels. The achievements are kept and reset rather than cleared.
	/// </summary>
	public void RestartLevel()
	{
		if (!m_isLoginWindowOpen)
		{
			if (!IsLevelFinished)
			{
				float overallPlaytime = DB.GetFloat(DBVars.OverallPlaytime);
				overallPlaytime += Time.timeSinceLevelLoad;
				DB.SetFloat(DBVars.OverallPlaytime, overallPlaytime);
			}

			if (s_levelAchievements != null)
				s_levelAchievements.RestartLevel();

			LoadScene(Application.loadedLevelName);
		}
	}

	public void LoadMainMenuOrEditor()
	{
		s_rndLvlShuffle.Clear();
		if (!IsLevelFinished)
		{
			float overallPlaytime = DB.GetFloat(DBVars.OverallPlaytime);
			overallPlaytime += Time.timeSinceLevelLoad;
			DB.SetFloat(DBVars.OverallPlaytime, overallPlaytime);
		}

		// Goes back to the level editor when the level was opened from the editor scene, otherwise
		// to the main menu.
		bool loadLevelEditor = LevelLoader.LevelLoadedFromScene == MyConst.Scenes.LEVEL_EDITOR;
		if (loadLevelEditor)
		{
			LevelEditorLogic.s_isComingBackFromGame = true;
			LoadLevelEditor();
		}
		else
		{
			LoadMainMenu();
		}
	}

	private void LoadMainMenu()
	{
		// Hands over the achievements before PrepareAndLoadScene sets them to null; reversing
		// these two lines would pass null.
		GUIMainMenu.Instance.LastLevelAchievements = s_levelAchievements;
		PrepareAndLoadScene(MyConst.Scenes.MENU);
	}

	private void LoadLevelEditor()
	{
		LevelEditorLogic.s_lastLevel = s_levelAchievements;
		PrepareAndLoadScene(MyConst.Scenes.LEVEL_EDITOR);
	}

	public void ShowLoginWindow()
	{
		// Both callbacks close the login window. Only the second one also closes the current level
		// popup and calls LevelEndGUI.OnLoggedIn.
		m_loginWindow = new GUIWindowLogin(this, delegate()
		{
			m_isLoginWindowOpen = false;
			m_loginWindow = null;
		},
		delegate()
		{
			m_isLoginWindowOpen = false;
			m_loginWindow = null;
			if (m_levelWindow.Popup != null)
				m_levelWindow.Popup.Close();
			LevelEndGUI.OnLoggedIn();
		});
		m_isLoginWindowOpen = true;
	}

	public void PauseGame()
	{
		if (!m_isPaused)
		{
			// Time is slowed to a tiny value rather than zero, and repeated calls do nothing until
			// ContinueGame runs.
			Time.timeScale = .00000001f;
			m_isPaused = true;
		}
	}

	public void ContinueGame()
	{
		// Also resets any time scale other than 1 that was set elsewhere, even when this class did
		// not pause.
		if(m_isPaused || Time.timeScale != 1f)
		{
			Time.timeScale = 1f;
			m_isPaused = false;
		}
	}

    private void CreateGhost()
    {
        if(IsReplayable)
        {
            string ghostData = UtilityGhost.SelectedGhostData;
            // A ghost is built only for replayable levels that have ghost data selected.
            if ( ! string.IsNullOrEmpty(ghostData))
            {
                m_ghost = new GameObject("GhostReplay").AddComponent<PlayerReplayWorker>();
                m_ghost.DontDestroyAfterFinish = true;
                m_ghost.Init(ghostData);
                if(UtilityGhost.IsForcedGhost)
                	m_ghost.Offset(2f);
                GameObject playerModel = UtilityPlayer.InstantiatePlayerModel(DatabaseHelper.GetModelResourcePath(m_ghost.ModelID), -1);
                playerModel.transform.parent = m_ghost.transform;
                m_ghost.Play(playerModel);
                
                string ghostText = UtilityGhost.GetGhostText(UtilityGhost.SelectedGhostName, UtilityGhost.SelectedGhostScore, IsTrickLevel);
                
                // Adds one 3D label per scene camera, each following the ghost's player model, so
                // the ghost's text appears in every view.
                Camera[] cameras = Object.FindObjectsOfType<Camera>();
                this.m_ghostTexts = new GUIMyElementBase[cameras.Length];
                for (int i = 0; i < cameras.Length; i++)
                {
                    this.m_ghostTexts[i] = new GUIMy3DText(cameras[i], ghostText, "v3_ghost_text", playerModel.transform);
                    this.m_levelWindow.AddElement(m_ghostTexts[i]);
                }
                // Moves the ghost to the current level time so that a ghost created late stays in
                // step with the run.
                if (m_ghost != null) m_ghost.SetTime(m_timeSinceLevelStart);
            }
        }
    }
    
    /// <summary>
    /// Destroys the current ghost and removes its labels from the level window, then builds a new
    /// one from the currently selected ghost data.
    /// </summary>
    public void ReplaceGhost()
    {
        if (m_ghost != null)
        {
            Destroy(m_ghost.gameObject); m_ghost = null;
        }
        if (m_ghostTexts != null)
        {
            for (int i = 0; i < m_ghostTexts.Length; i++)
            {
                if (m_ghostTexts[i] != null) m_levelWindow.RemoveElement(m_ghostTexts[i]);
            }
            this.m_ghostTexts = null;
        }
        CreateGhost();
        if (m_ghost != null) m_ghost.SetTime(m_timeSinceLevelStart);
    }

} // End of class GUILevelBase
