/*
 * Records the shared end of a level when level achievements exist: it marks them finished once and
 * ends them, adds the level time to the stored overall playtime, and on about one call in three
 * logs that playtime in minutes to analytics.
 */
using UnityEngine;
using System;

public abstract class GUILevelEndBase
{
	protected GUILevelBase m_GUILevelBase;

	public GUILevelEndBase(GUILevelBase p_GUILevel)
	{
		m_GUILevelBase = p_GUILevel;
	}

	public abstract void ShowLevelEndPopup();
	public abstract void OnLoggedIn();

	public void OnLevelEnded()
	{
		if (GUILevelBase.LevelAchievements != null)
		{
			// A second call finds the achievements already finished, logs an error and returns
			// before the playtime is counted again.
			if (GUILevelBase.LevelAchievements.IsLevelFinished)
			{
				Debug.LogError("GUILevelEndBase: OnLevelEnded: was called multiple times!");
				return;
			}

			GUILevelBase.LevelAchievements.IsLevelFinished = true;
			GUILevelBase.LevelAchievements.EndLevel();

			float overallPlaytime = DB.GetFloat(DBVars.OverallPlaytime);
			overallPlaytime += GUILevelBase.LevelAchievements.Time;
			DB.SetFloat(DBVars.OverallPlaytime, overallPlaytime);
			
			if (UnityEngine.Random.value < 0.3333f)
			{
                // Whole minutes are logged: 150 seconds gives 2.
                A_Analytics.Instance.LogEvent("playtime", "mins", (int)(overallPlaytime / 60));
			}
		}
	}
} // End of class GUILevelEndBase
