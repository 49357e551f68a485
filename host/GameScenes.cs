// Builds the "Game" and "GameSplitScreen2Player" scenes.
using UnityEngine;

public static class GameScenes
{
	/// <summary>
	/// Creates the level loader, the players and their cameras.
	/// </summary>
	public static void Build(int p_playerCount)
	{
		Scenes.MainCamera();
	}
}
