// Builds the "Game" and "GameSplitScreen2Player" scenes.
using UnityEngine;

public static class GameScenes
{
	/// <summary>
	/// Creates the level loader, the players ("Player", or "PlayerA" and "PlayerB") and their cameras:
	/// the main camera follows the first player; in split screen A is drawn on top and B at the bottom.
	/// </summary>
	public static void Build(int p_playerCount)
	{
		GameObject[] players = new GameObject[p_playerCount];
		for (int i = 0; i < p_playerCount; i++)
		{
			EPlayers index = p_playerCount == 1 ? EPlayers.SINGLE : (EPlayers)(i + 1);
			players[i] = new GameObject(p_playerCount == 1 ? "Player" : "Player" + index);
			players[i].tag = "Player";
			players[i].AddComponent<Rigidbody>();
			players[i].AddComponent<SphereCollider>().radius = 0.5f;
			GameObject model = UtilityPlayer.InstantiatePlayerModel(DatabaseHelper.GetModelResourcePath(DB.GetInt(DBVars.CharacterID(index))), GUIMySettings.Quality);
			model.transform.parent = players[i].transform;
			players[i].AddComponent<PlayerController>().m_playerIndex = index;

			GameObject camera = i == 0 ? Scenes.MainCamera() : new GameObject("Camera" + index);
			if (i > 0)
			{
				camera.AddComponent<Camera>();
			}
			if (p_playerCount > 1)
			{
				camera.GetComponent<Camera>().rect = new Rect(0f, i == 0 ? 0.5f : 0f, 1f, 0.5f);
			}
			camera.AddComponent<CameraFollow>().target = players[i].transform;
			camera.AddComponent<AudioSource>();
			GameObject light = new GameObject("Light");
			light.AddComponent<Light>();
			light.AddComponent<AudioSource>();
			light.transform.parent = camera.transform;
		}

		LevelLoader loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
		EngineHost.SetFields(loader, "{\"TERRAIN_TEXTURE_CONFIG\":\"LevelEditor/TerrainTextureConfig\"}");
		typeof(LevelLoader).GetField("PLAYERS", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(loader, players);
	}
}
