// Builds the "LevelEditor" scene.
using UnityEngine;

public static class EditorScene
{
	private const string ICONS = "LevelEditor/Icons/";

	/// <summary>
	/// JSON given to EngineHost.SetFields for LE_GUILevelEditor; "#BrushProjector" is the only
	/// value with a leading '#', and Build creates an object with that name.
	/// </summary>
	private const string EDITOR_FIELDS = "{\"SKIN\":\"LevelEditor/Skin\",\"TERRAIN_TEXTURE_CONFIG\":\"LevelEditor/TerrainTextureConfig\"," +
		"\"BRUSHES\":[\"LevelEditor/Brushes/BrushSoft\",\"LevelEditor/Brushes/BrushHard\",\"LevelEditor/Brushes/BrushSquare\"]," +
		"\"BRUSH_PROJECTOR\":\"#BrushProjector\",\"ROOT_OBJECT_MAP\":\"LevelEditor/ObjectMap/Root\",\"HELP_MENU\":\"LevelEditor/Help/HelpMenu\"," +
		"\"ADDITIONAL_LEVEL_TAB_BUTTONS\":[\"Play\",\"Upload\"],\"LEFT_MENU_BUTTONS\":[\"Exit Game\",\"Back To Menu\"]," +
		"\"CLICK_SOUND\":\"Sound/GUI/26777__author_c__btn402\",\"IS_WITH_LEVEL_ICON_RENDERING\":true,\"LEVEL_ICON_WIDTH\":256,\"LEVEL_ICON_HEIGHT\":256}";

	/// <summary>
	/// JSON for LE_Config; ICONS is joined into it at compile time, and each size list has four
	/// entries, like the resolution list after it.
	/// </summary>
	private const string CONFIG_FIELDS = "{\"m_focusButtonIcon\":\"" + ICONS + "Focus\",\"m_duplicateButtonIcon\":\"" + ICONS + "Duplicate\"," +
		"\"m_deleteButtonIcon\":\"" + ICONS + "Delete\",\"m_addNewIcon\":\"" + ICONS + "AddNew\",\"m_SettingsIcon\":\"" + ICONS + "Settings\"," +
		"\"m_terrainEditTabButtonIcons\":[\"" + ICONS + "RaiseLower\",\"" + ICONS + "PaintHeight\",\"" + ICONS + "Smooth\",\"" + ICONS + "PaintTexture\"]," +
		"\"m_objectEditTabButtonIcons\":[\"" + ICONS + "NoEdit\",\"" + ICONS + "Move\",\"" + ICONS + "Rotate\",\"" + ICONS + "Scale\"]," +
		"\"m_terrainHeightmapResolutionSizes\":[125,250,500,9999],\"m_terrainHeightmapResolutions\":[33,65,129,257]," +
		"\"m_terrainAlphamapResolutionSizes\":[125,250,500,9999],\"m_terrainAlphamapResolutions\":[32,64,128,256]}";

	/// <summary>
	/// Creates the editor's objects and components: the camera above the origin, the hidden brush
	/// projector, the editor with its config, and the logic that connects it to the game.
	/// </summary>
	public static void Build()
	{
		GameObject camera = Scenes.MainCamera();
		// The camera stands 120 up and 180 back from the origin, pitched 30 degrees down towards
		// it.
		camera.transform.position = new Vector3(0f, 120f, -180f);
		camera.transform.rotation = Quaternion.Euler(30f, 0f, 0f);

		Projector projector = new GameObject("BrushProjector").AddComponent<Projector>();
		projector.material = (Material)Resources.Load("LevelEditor/BrushProjector");
		// The projector starts hidden.
		projector.enabled = false;

		GameObject editor = new GameObject("LevelEditor");
		// The config and the editor component share one "LevelEditor" object, the config added
		// first.
		EngineHost.SetFields(editor.AddComponent<LE_Config>(), CONFIG_FIELDS);
		EngineHost.SetFields(editor.AddComponent<LE_GUILevelEditor>(), EDITOR_FIELDS);
		new GameObject("LevelEditorLogic").AddComponent<LevelEditorLogic>();
	}
}
