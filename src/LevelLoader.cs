/*
 * Loads the level chosen through SetLevelToLoad when its scene starts, then hands play over to a
 * level screen. Start first clones extra split-screen players and cameras, then nearly freezes
 * time while the level files load. The load callback unpacks the level, strips its objects, moves
 * players to the start marker, adds the matching GUI component to the main camera and destroys the
 * loader. The static fields keep the chosen level and the last start position across scene loads,
 * so a restart can place players before loading finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;




public class LevelLoader : GUIBase
{

	#region INNER_CLASSES



	/// <summary>
	/// Chooses which level screen CreateGUI adds; RACE has no case of its own there and reaches it
	/// through the default branch.
	/// </summary>
	public enum GUIType
	{
		TRICK = 0,
		RACE = 1,

		TRICK_COOP = 2,
		TRICK_VS = 3,

		RACE_COOP = 4,
		RACE_VS = 5
	}



	#endregion



	[SerializeField]
	private LE_TerrainTextureConfig TERRAIN_TEXTURE_CONFIG;

	[SerializeField]
	private GameObject[] PLAYERS;

	/// <summary>
	/// World position one unit above the start marker along its up axis. It is kept across scene
	/// loads so a restart can place players before the new level data arrives.
	/// </summary>
	private static Vector3 s_lastPlayerStartPos = Vector3.zero;
	private static string s_levelLoadedFromScene = null;
	private static string s_levelName = null;
	private static bool s_isBuiltIn = true;
	private static GUIType s_GUIType = GUIType.TRICK;



	public static string LevelLoadedFromScene
	{
		get{return s_levelLoadedFromScene;}
	}

	public static string LevelToLoad
	{
		get{return s_levelName;}
	}

	public static GUIType GUIToLoad
	{
		get{return s_GUIType;}
	}

	public static bool IsBuiltIn
	{
		get{return s_isBuiltIn;}
	}
	
	/// <summary>
	/// Must run before the loader's scene starts, since Start and CreateGUI read only these
	/// statics. It records the current scene name for LevelLoadedFromScene and asks the level
	/// database whether the name is built in, which is passed on to the file loader.
	/// </summary>
	public static void SetLevelToLoad (string p_levelName, GUIType p_GUIType)
	{
		s_levelLoadedFromScene	= Application.loadedLevelName;
		s_levelName				= p_levelName;
		s_GUIType				= p_GUIType;
		s_isBuiltIn				= GUILevelDatabase.Instance.IsBuiltInLevel (s_levelName);
	}

	protected override bool IsStarting
	{
		get{return true;}
	}
	
	protected override string LoadingMessage
	{
		get
		{
			
			// A restart gets the shorter text without the percentage line.
			if (s_isRestartingAScene)
			{
				return "\nLOADING...";
			}
			
			else
			{
				return "\n\nLOADING...\n0%\n";
			}
		}
	}



	protected override void BeforeSceneLoad ()
	{}
	
	protected override void Update ()
	{}
	
	protected override void Start ()
	{
		// Runs before any player is moved, so clones made here are placed and handed to the GUI
		// along with the scene's own players.
		CorrectSplitScreenPlayerNumber ();
		
		// On a restart the players go to the position stored by the previous load, before the
		// files are read again.
		if (s_isRestartingAScene)
		{
			MovePlayersToStartPosition ();
		}
		
		// Time is nearly, not fully, stopped while the files load; it is set back to 1 in either
		// branch.
		Time.timeScale = 0.00000001f;
		UtilityLevelSerialization.LoadLevel (s_levelName, s_isBuiltIn, true, true, true, false, (LevelLogicLoadSave.LoadedData p_data) =>
		{
			// Both the level data and its meta must have been read and unpacked; LoadedData leaves
			// a field null when its file failed.
			if (p_data != null && p_data.Data != null && p_data.Meta != null)
			{
				Time.timeScale = 1f;
				
				LE_SaveLoad.LoadedLevel loadedLevel = LE_SaveLoad.LoadLevelDataFromByteArray (p_data.Data, TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURES, TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURE_SIZES, TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURE_OFFSETS);
				
				// Order matters: PrepareLevel places players on the loaded terrain before
				// CreateGUI gathers them, and the loader removes itself only after the GUI is in
				// place.
				CleanLevel (loadedLevel);
				PrepareLevel (loadedLevel);
				CreateGUI (p_data);
				ResetWind ();
				
				Destroy (gameObject);
			}
			
			else
			{
				Debug.LogError ("LevelLoader: No level found with the name '" + s_levelName + "'!");
				Time.timeScale = 1f;
				
				// Without a level, a single-player trick screen is still added so the scene has a
				// GUI.
				Camera.main.gameObject.AddComponent <GUITrickLevelSingle> ().OnLevelWasLoaded (Application.loadedLevel);
				
				Destroy (gameObject);
			}
		});
	}

	/// <summary>
	/// Keeps the loaded terrain with shadow casting turned off and destroys every object listed in
	/// LevelObjects; a null terrain is skipped.
	/// </summary>
	public static void CleanLevel (LE_SaveLoad.LoadedLevel p_loadedLevel)
	{
		if (p_loadedLevel.TerrainObject != null)
		{
			Terrain terrain = p_loadedLevel.TerrainObject.GetComponent <Terrain> ();
			
			if (terrain != null)
			{
				terrain.castShadows = false;
			}
		}
		
		for (int i=0; i<p_loadedLevel.LevelObjects.Length; i++)
		{
			Destroy (p_loadedLevel.LevelObjects[i]);
		}
	}

	private void PrepareLevel (LE_SaveLoad.LoadedLevel p_loadedLevel)
	{
		GameObject playerStartPosition = GameObject.Find ("Objects/GameLogic/PlayerStartPosition");
		
		if (playerStartPosition != null)
		{
			// Colliders are disabled now because Destroy only takes effect at frame end. Without
			// this, the ground raycasts in MovePlayersToStartPosition would hit the marker. For
			// the same reason, its transform can still be read after the Destroy call.
			Collider [] colliders = playerStartPosition.GetComponentsInChildren <Collider> ();
			
			for (int i=0; i<colliders.Length; i++)
			{
				colliders[i].enabled = false;
			}
			
			Destroy (playerStartPosition);
			
			s_lastPlayerStartPos = playerStartPosition.transform.position + playerStartPosition.transform.up;
			MovePlayersToStartPosition ();
		}
		
		else
		{
			Debug.LogError ("ExampleGame_Game: could not find a PlayerStartPosition GameObject!");
		}
	}

	private void CorrectSplitScreenPlayerNumber ()
	{
		// Acts only when the scene already has several players and the settings ask for more; a
		// single-player scene or a smaller count leaves PLAYERS as is.
		if (PLAYERS.Length > 1 && GUIMySettings.SplitScreenPlayerCount > PLAYERS.Length)
		{
			// Extra players copy the last scene player. With 2 scene players and a count of 4,
			// clones at i=2 and i=3 spawn 10 and 15 units forward and get index values 3 and 4.
			GameObject toClone = PLAYERS[PLAYERS.Length-1];
			
			Camera [] cameras = new Camera[GUIMySettings.SplitScreenPlayerCount];
			GameObject [] players = new GameObject[GUIMySettings.SplitScreenPlayerCount];
			
			Array.Copy (PLAYERS, players, PLAYERS.Length);
			
			for (int i=PLAYERS.Length; i<players.Length; i++)
			{
				players[i] = Instantiate (toClone, toClone.transform.position + Vector3.forward*5f*i, Quaternion.identity) as GameObject;
				players[i].GetComponentInChildren <PlayerController> ().m_playerIndex = (EPlayers)(i+1);
			}
			
			GameObject cameraPrefab = null;
			
			// The camera that follows the cloned player becomes the template for new cameras. Each
			// existing player's camera is stored at that player's index so the viewports can be
			// set below.
			CameraFollow [] currentCameras = FindObjectsOfType <CameraFollow> ();
			
			for (int i=0; i<currentCameras.Length; i++)
			{
				if (currentCameras [i].target.root == toClone.transform.root)
				{
					cameraPrefab = currentCameras [i].transform.root.gameObject;
				}
				
				for (int j=0; j<PLAYERS.Length; j++)
				{
					if (currentCameras [i].target.root == PLAYERS [j].transform.root)
					{
						cameras[j] = currentCameras [i].transform.root.GetComponentInChildren <Camera> ();
					}
				}
			}
			
			for (int i=PLAYERS.Length; i<players.Length; i++)
			{
				GameObject cameraRoot = Instantiate (cameraPrefab, cameraPrefab.transform.position + Vector3.forward*5f, Quaternion.identity) as GameObject;
				
				CameraFollow cameraFollow = cameraRoot.GetComponentInChildren <CameraFollow> ();
				
				cameraFollow.target = players[i].transform;
				
				cameras[i] = cameraFollow.transform.root.GetComponentInChildren <Camera> ();
			}
			
			// Viewport rects are normalized with the origin at the bottom left. For 3 players,
			// players 1 and 3 share the top half and player 2 takes the whole bottom; for 4, each
			// gets a quarter. Any other count only logs an error.
			if (GUIMySettings.SplitScreenPlayerCount == 3)
			{
				if (cameras [0] != null)
				{
					cameras [0].rect = new Rect (0f, 0.5f, 0.5f, 0.5f);
				}
				
				if (cameras [1] != null)
				{
					cameras [1].rect = new Rect (0f, 0f, 1f, 0.5f);
				}
				
				if (cameras [2] != null)
				{
					cameras [2].rect = new Rect (0.5f, 0.5f, 0.5f, 0.5f);
				}
			}
			
			else if (GUIMySettings.SplitScreenPlayerCount == 4)
			{
				if (cameras [0] != null)
				{
					cameras [0].rect = new Rect (0f, 0.5f, 0.5f, 0.5f);
				}
				
				if (cameras [1] != null)
				{
					cameras [1].rect = new Rect (0f, 0f, 0.5f, 0.5f);
				}
				
				if (cameras [2] != null)
				{
					cameras [2].rect = new Rect (0.5f, 0.5f, 0.5f, 0.5f);
				}
				
				if (cameras [3] != null)
				{
					cameras [3].rect = new Rect (0.5f, 0f, 0.5f, 0.5f);
				}
			}
			
			else
			{
				Debug.LogError ("This split screen player number is not supported: " + GUIMySettings.SplitScreenPlayerCount);
			}
			
			// Later steps read this array, so clones are moved, rotated and passed to the GUI.
			PLAYERS = players;
		}
	}

	private void MovePlayersToStartPosition ()
	{
		CameraFollow [] cameras = FindObjectsOfType <CameraFollow> ();
		bool isMultiplayer = PLAYERS.Length > 1;
		
		RaycastHit hit = new RaycastHit ();
		
		UnparentOnStart [] unparents = FindObjectsOfType <UnparentOnStart> ();
		
		// Players stand in a row along the player's right axis, which is world X after the
		// rotation reset. With 4 players, spacing 3 gives offset 6 and positions -6, -3, 0 and 3.
		// A single player gets spacing 0 and stands on the marker.
		float spacing = (PLAYERS.Length>1) ? 3f : 0;
		float startingOffset = spacing*PLAYERS.Length*0.5f;
		
		for (int playerIndex=0; playerIndex<PLAYERS.Length; playerIndex++)
		{
			if (PLAYERS[playerIndex] != null)
			{
				PlayerController playerController = PLAYERS [playerIndex].GetComponent <PlayerController> ();
				Transform player = PLAYERS [playerIndex].transform;
				
				player.rotation = Quaternion.identity;
				
				Vector3 targetPosition = s_lastPlayerStartPos + player.right*(spacing*playerIndex-startingOffset);
				
				// Only in multiplayer is each player dropped onto the ground found by a ray cast
				// from 10 units above and reaching 100 units, then lifted by the damper radius. A
				// miss keeps the row position.
				if (isMultiplayer && playerController != null && Physics.Raycast (targetPosition + Vector3.up*10f, Vector3.down, out hit, 100f))
				{
					targetPosition = hit.point + Vector3.up*playerController.DamperRadius;
				}
				
				player.position = targetPosition;
				
				// An object tied to this player is put back at its initial local offset from its
				// parent, so it does not stay at the old place; only the first match is moved.
				for (int u=0; u<unparents.Length; u++)
				{
					UnparentOnStart unparent = unparents [u];
					
					if (unparent != null && unparent.Parent != null && unparent.Parent.root == player)
					{
						unparent.transform.position = unparent.Parent.TransformPoint (unparent.InitLocalPos);
						unparent.transform.rotation = unparent.Parent.rotation * unparent.InitLocalRot;
						
						break;
					}
				}
				
				for (int i=0; i<cameras.Length; i++)
				{
					CameraFollow camera = cameras[i];
					
					if (camera.target.root == player.root)
					{
						// Two rays compare the ground 2 units ahead of and behind the player, each
						// starting 2 up. The camera goes behind the player unless the ground
						// behind is lower than ahead, or the front ray misses and the rear one
						// hits; then multiplier -1 places it in front. Example: ground ahead at
						// y=5 and behind at y=3 puts the camera at forward*maxDistance plus
						// up*height.
						float multiplier = 1f;
						float highestHit = float.MaxValue;
						
						if (Physics.Raycast (new Ray(player.position + (player.forward+Vector3.up)*2f, Vector3.down), out hit))
						{
							highestHit = hit.point.y;
						}
						
						if (Physics.Raycast (new Ray(player.position + (-player.forward+Vector3.up)*2f, Vector3.down), out hit))
						{
							if (hit.point.y < highestHit)
							{
								multiplier = -1f;
							}
						}
						
						camera.SetPosition (player.position + player.up*camera.height - multiplier*player.forward*camera.maxDistance);
						
						break;
					}
				}
			}
			
			else
			{
				Debug.LogError ("LevelLoader: MovePlayersToStartPosition: player object at index '" + playerIndex + "' is null!");
			}
		}
	}

	private void CreateGUI (LevelLogicLoadSave.LoadedData p_data)
	{
		LE_SaveLoad.LevelMetaData meta = UtilityLevelSerialization.LoadLevelMetaOnly (s_levelName, p_data.Meta, false);
		
		int levelTime = 0;
		int goldTime = 0;
		int goldScore = 0;
		
		UtilityLevelSerialization.ParseLevelDataMetaValues (meta, out levelTime, out goldTime, out goldScore);
		
		// The level counts as unaltered only when both hashes were computed and both equal the
		// ones stored in DB for this level name.
		bool fileHashCorrect = p_data.DataHash != null && p_data.MetaHash != null;
		fileHashCorrect &= p_data.DataHash == DB.GetString (DBVars.LevelHash(s_levelName, false));
		fileHashCorrect &= p_data.MetaHash == DB.GetString (DBVars.LevelHash(s_levelName, true));
		
		GUILevelBase levelGUI = null;
		
		switch (s_GUIType)
		{
		case GUIType.TRICK_VS:
			levelGUI = Camera.main.gameObject.AddComponent <GUITrickLevelVersus> ();
			break;
			
		case GUIType.TRICK_COOP:
			levelGUI = Camera.main.gameObject.AddComponent <GUITrickLevelCoop> ();
			break;
			
		case GUIType.RACE_VS:
			levelGUI = Camera.main.gameObject.AddComponent <GUIRaceLevelVersus> ();
			break;
			
		case GUIType.RACE_COOP:
			levelGUI = Camera.main.gameObject.AddComponent <GUIRaceLevelCoop> ();
			break;
			
		case GUIType.TRICK:
			levelGUI = Camera.main.gameObject.AddComponent <GUITrickLevelSingle> ();
			break;
			
		default:
			levelGUI = Camera.main.gameObject.AddComponent <GUIRaceLevelSingle> ();
			break;
		}
		
		levelGUI.LevelTime = levelTime;
		levelGUI.GoldTime = goldTime;
		levelGUI.GoldScore = goldScore;
		
		List<PlayerController> playerControllers = new List<PlayerController> ();
		
		// Null entries and objects without a PlayerController on their root are left out of the
		// list the GUI gets.
		for (int i=0; i<PLAYERS.Length; i++)
		{
			if (PLAYERS[i] != null && PLAYERS [i].GetComponent <PlayerController> () != null)
			{
				playerControllers.Add (PLAYERS [i].GetComponent <PlayerController> ());
			}
		}
		
		levelGUI.Players = playerControllers.ToArray ();
		levelGUI.IsLevelFileHashValid = fileHashCorrect;
		
		// Called last, so the GUI starts with its times, players and hash flag already set.
		levelGUI.OnLevelWasLoaded (Application.loadedLevel);
	}
	
	private void ResetWind ()
	{
		// Runs after the players were moved, so camera and body state restarts from their new
		// positions before the wind is created.
		CameraSpeedHandlers.Instance.ResetBodiesAndCameras ();
		
		CameraWind.Instantiate ();
	}
}
