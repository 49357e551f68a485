using System;
using UnityEngine;

/// <summary>
/// The player's place in the global ranking, which ranks players by their XP sum.
/// </summary>
public static class PlayerGlobalRank
{
	/// <summary>
	/// Adds earned XP to the XP sum, which drives character unlocks and the ranking.
	/// </summary>
	public static void Add(int p_xp)
	{
		DatabaseHelper.SetXPSum(DatabaseHelper.GetXPSum() + p_xp);
	}

	/// <summary>
	/// Asks the server for the logged-in player's entry in the "GlobalRankingTable" and calls back
	/// with the display rank ("12th") and the XP sum (digits). Errors only log.
	/// </summary>
	public static void LoadFromServer(MonoBehaviour p_worker, Action<string, string> p_onLoaded)
	{
		WebDatabase.GetScore(p_worker, WebDatabase.GlobalRankTableName, delegate(string p_answer)
		{
			int xpSum;
			string[] parts = WebDatabase.ResultCodes.IsAnyError(p_answer) ? new string[0] : p_answer.Split(';');
			// a logged-in answer has 6 parts, the first is the player block with 10 fields:
			// [1] the all-time score (here the XP sum) and [9] the all-time rank (0-based)
			string[] player = parts.Length == 6 ? parts[0].Split('#') : new string[0];
			if (player.Length >= 10 && int.TryParse(player[1], out xpSum))
				p_onLoaded(UtilityGUI.FormatRank(player[9]), xpSum.ToString());
			else
				Debug.LogWarning("PlayerGlobalRank: LoadFromServer: no ranking in answer '" + p_answer + "'");
		});
	}
}
