/*
 * Runs the level editor's in-game interface as one MonoBehaviour that owns the right-hand tool
 * window, an optional left settings menu and two 3D editing tools, one for terrain and one for
 * objects. Start checks the inspector and LE_Config settings, creates the tools and windows,
 * narrows the main camera's viewport and subscribes to level-change events. Each frame, Update
 * asks every window whether the mouse or a touch is over it and then enables only the tool whose
 * edit mode matches the right window, and only when no GUI was hit. LE_Input then calls back
 * through the LE_IInputHandler methods to move the cursor, pan or rotate the camera.
 */
using UnityEngine;

public class LE_GUILevelEditor : MonoBehaviour, GUIMyISoundHandler, LE_IInputHandler
{
	//--- Editor parameters -----------------------------------
	[SerializeField] private GUISkin SKIN = null;
	
	[SerializeField] private LE_TerrainTextureConfig TERRAIN_TEXTURE_CONFIG = null;
	[SerializeField] private Texture2D[] BRUSHES = new Texture2D[0];
	[SerializeField] private bool ALLOW_BASE_TERRAIN_TEX_SELECTION = true;
	
	[SerializeField] private Projector BRUSH_PROJECTOR = null;
	
	[SerializeField] private LE_ObjectMap ROOT_OBJECT_MAP = null;
	
	[SerializeField] private LE_HelpMenu HELP_MENU = null;

	[SerializeField] private string[] ADDITIONAL_LEVEL_TAB_BUTTONS = new string[0];

	[SerializeField] private string[] LEFT_MENU_BUTTONS = new string[0];

	[SerializeField] private AudioClip CLICK_SOUND = null;
	[SerializeField] private AudioClip OVER_SOUND = null;

	[SerializeField] private bool IS_WITH_LEVEL_ICON_RENDERING = true;
	[SerializeField] private int LEVEL_ICON_WIDTH = 256;
	[SerializeField] private int LEVEL_ICON_HEIGHT = 256;
	//----------------------------------------------------------

	private LE_GUI3dBase[] m_GUI3d = null;
	private GUIMyWindowBase[] m_GUIWindows = null;
	private LE_GUIWindowRight m_rightWindow = null;
	private LE_GUIWindowMenu m_menuWindow = null;

	private LE_Input m_input = null;

	// GUI
	private int m_lastGUITouchFrame = -100;
	/// <summary>
	/// Set to Time.frameCount on every level-data change event, and stays -1 until the first one.
	/// </summary>
	private int m_lastChangeFrame = -1;
	private bool m_isHidden = false;

	private AudioSource m_audioSource = null;


	/// <summary>
	/// Each of the three sound callbacks ignores a null clip and creates the audio source only when
	/// there is something to play.
	/// </summary>
	void GUIMyISoundHandler.PlayButtonClickSound()
	{
		if (CLICK_SOUND != null)
		{
			InitAudioSource();
			m_audioSource.PlayOneShot(CLICK_SOUND);
		}
	}
	
	void GUIMyISoundHandler.PlayButtonOverSound()
	{
		if (OVER_SOUND != null)
		{
			InitAudioSource();
			m_audioSource.PlayOneShot(OVER_SOUND);
		}
	}
	
	void GUIMyISoundHandler.PlayCustomSound(AudioClip p_clip)
	{
		if (p_clip != null)
		{
			InitAudioSource();
			m_audioSource.PlayOneShot(p_clip);
		}
	}

	/// <summary>
	/// Sends the cursor only to tools that match the right window's edit mode and are interactable,
	/// so the cursor stays put while it is over the GUI.
	/// </summary>
	void LE_IInputHandler.SetCursorPosition(Vector3 p_cursorScreenCoords) 
	{
		for (int i=0; i<m_GUI3d.Length; ++i)
		{
			if (m_GUI3d[i].ActiveEditMode == m_rightWindow.EditMode && m_GUI3d[i].IsInteractable)
			{
				m_GUI3d[i].SetCursorPosition(p_cursorScreenCoords);
			}
		}
	}
	
	/// <summary>
	/// Unlike the cursor position, the action flag goes to the tool of the current edit mode even
	/// when that tool is not interactable.
	/// </summary>
	void LE_IInputHandler.SetIsCursorAction(bool p_isCursorAction) 
	{
		for (int i=0; i<m_GUI3d.Length; ++i)
		{
			if (m_GUI3d[i].ActiveEditMode == m_rightWindow.EditMode)
			{
				m_GUI3d[i].SetIsCursorAction(p_isCursorAction);
			}
		}
	}
	
	/// <summary>
	/// Samples four rays at 25% and 75% of the camera's width and height and averages the points
	/// they hit. The distance to that average scales the pan, so the drag speed follows how far
	/// away the scene is.
	/// </summary>
	void LE_IInputHandler.MoveCamera(Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords) 
	{
		float hitCount = 0.0f;
		Vector3 mean = Vector3.zero;
		RaycastHit hit;
		for (float x=0.0f; x<2.0f; x+=1.0f)
		{
			for (float y=0.0f; y<2.0f; y+=1.0f)
			{
				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Camera.main.rect.width*Screen.width*(0.25f+0.5f*x), Camera.main.rect.height*Screen.height*(0.25f+0.5f*y), 0.0f));
				if (Physics.Raycast(ray, out hit)) 
				{
					hitCount += 1.0f;
					mean += hit.point;
				}
			}
		}
		// Used when none of the four rays hits anything.
		float dist = 300.0f;
		if (hitCount > 0.0f)
		{
			mean /= hitCount;
			dist = (mean-Camera.main.transform.position).magnitude;
		}

		// The screen-space drag is turned into world space by the camera's rotation, so dragging
		// right moves the camera along its own right axis.
		Vector3 diff = p_toScreenCoords-p_fromScreenCoords;
		diff = Camera.main.transform.TransformDirection(diff);
		// Converts pixels to world units; for example, a distance of 600 and a screen width of
		// 1200 move the camera 0.5 units per pixel dragged.
		Camera.main.transform.position += diff * (dist / Screen.width);
	}
	
	/// <summary>
	/// Turns the camera by the angle between the rays through the start and end points of the drag,
	/// around the axis perpendicular to both rays.
	/// </summary>
	void LE_IInputHandler.RotateCamera(Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords) 
	{
		Ray rayFrom = Camera.main.ScreenPointToRay(p_fromScreenCoords);
		Ray rayTo = Camera.main.ScreenPointToRay(p_toScreenCoords);
		float angle = Vector3.Angle(rayFrom.direction, rayTo.direction);
		Vector3 axis = Vector3.Cross(rayFrom.direction, rayTo.direction).normalized;
		
		Camera.main.transform.Rotate(axis, -angle, Space.World);
		// Looking along the same forward vector with world up removes any roll that the
		// world-space rotation added.
		Camera.main.transform.LookAt(Camera.main.transform.position + Camera.main.transform.forward, Vector3.up);
	}
	
	
	public LE_GUIWindowRight RightWindow
	{
		get {return m_rightWindow;}
	}
	
	public LE_GUIWindowMenu MenuWindow
	{
		get {return m_menuWindow;}
	}
	
	public int LastChangeFrame
	{
		get {return m_lastChangeFrame;}
	}
	
	public GUISkin Skin
	{
		get {return SKIN;}
	}
	
	public bool IsHidden
	{
		get {return m_isHidden;}
		set {m_isHidden = value;}
	}

	public string[] GetLeftMenuButtons()
	{
		return LEFT_MENU_BUTTONS;
	}

	public void SetLeftMenuButtons(string[] p_changedLeftMenuButtons)
	{
		LEFT_MENU_BUTTONS = p_changedLeftMenuButtons;
	}
	
	
	// Use this for initialization
	void Start () 
	{
		// GetComponentInChildren also searches this object itself. A missing config is logged and
		// replaced by a default so that startup can go on.
		LE_Config conf = GetComponentInChildren<LE_Config>();
		if (conf == null)
		{
			Debug.LogError("LE_GUILevelEditor: a LE_Config component must be added to the game object with the LE_GUILevelEditor script!");
			conf = gameObject.AddComponent<LE_Config>();
		}

		if (TERRAIN_TEXTURE_CONFIG == null)
		{
			Debug.LogError("LE_GUILevelEditor: TERRAIN_TEXTURE_CONFIG was not initialized! You need to set it in the inspector.");
		}
		// These checks only log errors. Each resolution list must pair with a size list of the
		// same length.
		if (conf.TerrainHeightmapResolutions == null || conf.TerrainHeightmapResolutions.Length == 0)
		{
			Debug.LogError("LE_GUILevelEditor: LE_Config: TerrainHeightmapResolutions is null or empty! Add supported heightmap resolutions e.g. {65, 129, 257, 513} etc.");
		}
		else if (conf.TerrainHeightmapResolutionSizes == null || conf.TerrainHeightmapResolutionSizes.Length == 0)
		{
			Debug.LogError("LE_GUILevelEditor: LE_Config: TerrainHeightmapResolutionSizes is null or empty! Add the terrain size thresholds that define which of the supported heightmap resolutions is used e.g. TerrainHeightmapResolutions = {65, 129, 257, 513} and TerrainHeightmapResolutionSizes = {125, 250, 500, 9999} etc.");
		}
		else if (conf.TerrainHeightmapResolutions.Length != conf.TerrainHeightmapResolutionSizes.Length)
		{
			Debug.LogError("LE_GUILevelEditor: LE_Config: TerrainHeightmapResolutions and TerrainHeightmapResolutionSizes must have the same length!");
		}
		if (conf.TerrainAlphamapResolutions == null || conf.TerrainAlphamapResolutions.Length == 0)
		{
			Debug.LogError("LE_GUILevelEditor: LE_Config: TerrainAlphamapResolutions is null or empty! Add supported alphamap resolutions e.g. {64, 128, 256, 512} etc.");
		}
		else if (conf.TerrainAlphamapResolutionSizes == null || conf.TerrainAlphamapResolutionSizes.Length == 0)
		{
			Debug.LogError("LE_GUILevelEditor: LE_Config: TerrainAlphamapResolutionSizes is null or empty! Add the terrain size thresholds that define which of the supported alphamap resolutions is used e.g. TerrainAlphamapResolutions = {64, 128, 256, 512} and TerrainAlphamapResolutionSizes = {125, 250, 500, 9999} etc.");
		}
		else if (conf.TerrainAlphamapResolutions.Length != conf.TerrainAlphamapResolutionSizes.Length)
		{
			Debug.LogError("LE_GUILevelEditor: LE_Config: TerrainAlphamapResolutions and TerrainAlphamapResolutionSizes must have the same length!");
		}

		// The order here sets the meaning of the indices: terrain is 0 and object is 1.
		m_GUI3d = new LE_GUI3dBase[2];
		LE_GUI3dTerrain gui3dTerrain = gameObject.AddComponent<LE_GUI3dTerrain>();
		gui3dTerrain.BrushProjector = BRUSH_PROJECTOR;
		// The first brush becomes the terrain tool's starting brush.
		if (BRUSHES.Length > 0)
		{
			gui3dTerrain.BrushAlphaTexture = BRUSHES[0];
		}
		else
		{
			Debug.LogError("LE_GUILevelEditor: BRUSHES was not initialized! You need to set it in the inspector.");
		}
		if (BRUSH_PROJECTOR == null)
		{
			Debug.LogError("LE_GUILevelEditor: BRUSH_PROJECTOR was not initialized! You need to set it in the inspector.");
		}
		m_GUI3d[0] = gui3dTerrain;
		LE_GUI3dObject gui3dObject = gameObject.AddComponent<LE_GUI3dObject>();
		m_GUI3d[1] = gui3dObject;
		
		if (ROOT_OBJECT_MAP == null)
		{
			Debug.LogError("LE_GUILevelEditor: ROOT_OBJECT_MAP was not initialized! You need to set it in the inspector.");
		}

		if (HELP_MENU == null)
		{
			Debug.LogError("LE_GUILevelEditor: HELP_MENU was not initialized! You need to set it in the inspector.");
		}

		m_input = new LE_Input(this);

		// The left menu exists only when at least one button name is configured, which also sets
		// the size of the window array.
		bool isLeftMenu = (LEFT_MENU_BUTTONS != null && LEFT_MENU_BUTTONS.Length > 0);
		
		m_GUIWindows = new GUIMyWindowBase[isLeftMenu ? 2 : 1];
		
		m_rightWindow = new LE_GUIWindowRight(SKIN, conf, this, gui3dTerrain, gui3dObject,
		                                      BRUSHES, 
		                                      TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURES,
		                                      TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURE_SIZES,
		                                      TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURE_OFFSETS, 
		                                      ALLOW_BASE_TERRAIN_TEX_SELECTION, ROOT_OBJECT_MAP, HELP_MENU, 
		                                      ADDITIONAL_LEVEL_TAB_BUTTONS,
		                                      IS_WITH_LEVEL_ICON_RENDERING, LEVEL_ICON_WIDTH, LEVEL_ICON_HEIGHT);
		m_GUIWindows[0] = m_rightWindow;

		if (isLeftMenu)
		{
			m_menuWindow = new LE_GUIWindowMenu(conf, LEFT_MENU_BUTTONS, this);
			m_GUIWindows[1] = m_menuWindow;
		}

		// Takes RightMenuWidth pixels off the right side of the main camera's viewport, so the 3D
		// view does not render under the right menu.
		Rect viewRect = new Rect(Camera.main.pixelRect);
		viewRect.xMax -= conf.RightMenuWidth;
		Camera.main.pixelRect = viewRect;

		// Unsubscribed in OnDestroy.
		LE_EventInterface.OnChangeLevelData += OnChangeLevelData;
	}
	
	void Update()
	{
		// Counts as a GUI touch if one was seen in this frame or the previous one, which keeps the
		// tools blocked for one extra frame.
		bool isAnyGUITouch = (Time.frameCount - m_lastGUITouchFrame <= 1);
		for(int i = 0; i < m_GUIWindows.Length; ++i)
		{
			m_GUIWindows[i].Update();
			Vector3 mousePos = Input.mousePosition;
			// Input.mousePosition has its origin at the bottom left, while IsOverGUI works in GUI
			// space with its origin at the top left, so y is flipped and then clamped to the
			// screen.
			mousePos.y = Mathf.Clamp(Screen.height-mousePos.y, 0.0f, Screen.height);
			mousePos.x = Mathf.Clamp(mousePos.x, 0.0f, Screen.width);
			bool isAnyGUITouchMouse = m_GUIWindows[i].IsOverGUI(mousePos);
			bool isAnyGUITouchTouches = false;
			// Touch positions are flipped in the same way, and the loop stops at the first touch
			// over this window.
			if (!isAnyGUITouchMouse) // only test touches if mouse is not over GUI
			{
				for (int j=0;j<Input.touchCount; ++j) 
				{
					Vector2 touchPos = Input.touches[j].position;
					Vector3 touchPosV3 = new Vector3(touchPos.x, Screen.height-touchPos.y, 0.0f);
					isAnyGUITouchTouches |= m_GUIWindows[i].IsOverGUI(touchPosV3);
					if (isAnyGUITouchTouches)
					{
						break;
					}
				}
			}
			if (isAnyGUITouchMouse || isAnyGUITouchTouches)
			{
				isAnyGUITouch = true;
				m_lastGUITouchFrame = Time.frameCount;
			}
		}
		for (int j = 0; j < m_GUI3d.Length; ++j)
		{
			// At most the tool whose edit mode matches the right window can become interactable,
			// and only when nothing touched the GUI.
			m_GUI3d[j].IsInteractable = !isAnyGUITouch && m_GUI3d[j].ActiveEditMode == m_rightWindow.EditMode;
		}

		// The two windows exclude each other: the left menu is disabled while the right window
		// shows a popup, and the right window is disabled while the menu is open.
		if (m_menuWindow != null)
		{
			m_menuWindow.IsEnabled = !m_rightWindow.IsPopupDrawn;
			m_rightWindow.IsEnabled = !m_menuWindow.IsMenuVisible;
		}

		// Input is processed after interactability is updated, so callbacks in this frame see the
		// current GUI-hit state.
		m_input.Update();
	}
	
	void OnGUI()
	{
		// While hidden, nothing is drawn, but Update still runs and still tests the windows for
		// GUI hits.
		if (!m_isHidden)
		{
			if (SKIN != null)
			{
				GUI.skin = SKIN;
			}
			for(int i = 0; i < m_GUIWindows.Length; ++i)
			{
				m_GUIWindows[i].Draw();
			}
		}
	}
	
	
	void OnLevelWasLoaded(int level)
	{
		GUIMySound.GUISoundButtonOnLevelWasLoaded();
	}
	
	
	void OnDestroy()
	{
		LE_EventInterface.OnChangeLevelData -= OnChangeLevelData;

		if (m_input != null)
		{
			m_input.Destroy();
		}
		for(int i = 0; i < m_GUIWindows.Length; ++i)
		{
			m_GUIWindows[i].Destroy();
		}
	}

	private void InitAudioSource()
	{
		// Reuses an AudioSource found on this object or its children, and adds one only if none
		// exists.
		if (m_audioSource == null)
		{
			m_audioSource = GetComponentInChildren<AudioSource>();
		}
		if (m_audioSource == null)
		{
			m_audioSource = gameObject.AddComponent<AudioSource>();
		}
	}

	private void OnChangeLevelData(object p_sender, System.EventArgs p_args)
	{
		m_lastChangeFrame = Time.frameCount;
	}
			
}
