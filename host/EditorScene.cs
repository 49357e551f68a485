// Builds the "LevelEditor" scene.
using UnityEngine;

public static class EditorScene
{
	/// <summary>
	/// Creates the editor's objects and components.
	/// </summary>
	public static void Build()
	{
		Scenes.MainCamera();
	}
}
