// Builds each scene by name from the game's real classes (scenes are not stored as files).
using UnityEngine;

public static class Scenes
{
	private const string TERRAIN_TEXTURE_CONFIG = "{\"TERRAIN_TEXTURE_CONFIG\":\"LevelEditor/TerrainTextureConfig\"}";

	/// <summary>
	/// Creates the objects and components of the named scene.
	/// </summary>
	public static void Build(string p_name)
	{
		switch (p_name)
		{
			case "_Start":
				MainCamera();
				new GameObject("GUI").AddComponent<GUIStart>();
				break;
			case "_LoadingScene":
				MainCamera();
				new GameObject("GUI").AddComponent<GUIStart>();
				break;
			case "Menu":
				GUIMainMenu menu = MainCamera().AddComponent<GUIMainMenu>();
				EngineHost.SetFields(menu, TERRAIN_TEXTURE_CONFIG);
				new GameObject("Debug").AddComponent<GUIDebug>();
				GameObject characterCamera = new GameObject("CharacterCamera");
				characterCamera.AddComponent<Camera>();
				characterCamera.AddComponent<GUIMainMenuPlayerCharacterRenderer>();
				break;
			case "LevelEditor":
				EditorScene.Build();
				break;
			case "Game":
				GameScenes.Build(1);
				break;
			case "GameSplitScreen2Player":
				GameScenes.Build(2);
				break;
			default:
				Debug.LogError("Scenes: no scene called '" + p_name + "'");
				break;
		}
	}

	/// <summary>
	/// A camera named "Main Camera", tagged MainCamera.
	/// </summary>
	public static GameObject MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}
}
