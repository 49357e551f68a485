/*
 * Holds, in static state, the ghosts available for the loaded level and which one is selected for
 * playback. OnReplayableLevelLoaded seeds the list with only the player's own ghost when the level
 * changes. RequestGhostData then replaces the list with that ghost plus the server's entries. A
 * ghost passed to ForceGhost overrides the selection in every Selected* getter until
 * OnMainMenuLoaded or ForceGhost(null) clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UtilityGhost
{
	public delegate void OnGhostDataReceived();
	
	private static GUILevelBase s_currLevelBase = null;
	private static string s_loadedLevel = null;
	private static string s_requestedLevel = null;
	
	private static int s_selectedGhostIndex = 0;
	
	private static string s_requestGhostDataError = null;
	/// <summary>
	/// Index 0 holds the player's local ghost whenever this class built the list.
	/// </summary>
	private static GhostData[] s_availableGhosts = new GhostData[0];
	
	private static GhostData s_forcedGhost = null;

	public static string GetGhostText(string p_name, int p_score, bool p_isTrickLevel)
	{
		string l_ghostText = p_name;
		// A score of 0 or below shows only the name.
		if (p_score > 0)
		{
			if (p_isTrickLevel)
			{
				l_ghostText += "\n" + UtilityGUI.FormatBigNumber(p_score);
			}
			else
			{
				// The score is scaled by 0.001 before formatting, so 65432 becomes 65.432.
				l_ghostText += "\n" + UtilityGUI.FormatTimeString(p_score * 0.001f);
			}
		}
		return l_ghostText;
	}
	
	public static string SelectedGhostName
	{get{
		if(s_forcedGhost != null)
		{
			return s_forcedGhost.Name;
		}
		if (s_selectedGhostIndex >= 0 && s_selectedGhostIndex < s_availableGhosts.Length)
		{
			return s_availableGhosts[s_selectedGhostIndex].Name;
		}
		return null;
	}}
	
	public static int SelectedGhostScore
	{get{
		if(s_forcedGhost != null)
		{
			return s_forcedGhost.Score;
		}
		if (s_selectedGhostIndex >= 0 && s_selectedGhostIndex < s_availableGhosts.Length)
		{
			return s_availableGhosts[s_selectedGhostIndex].Score;
		}
		return 0;
	}}
	
	public static string SelectedGhostData
	{get{
		if(s_forcedGhost != null)
		{
			return s_forcedGhost.ReplayData;
		}
		if (s_selectedGhostIndex >= 0 && s_selectedGhostIndex < s_availableGhosts.Length)
		{
			return s_availableGhosts[s_selectedGhostIndex].ReplayData;
		}
		return null;
	}}
	
	public static string RequestGhostDataError
	{
		get { return s_requestGhostDataError; }
	}
	
	public static GhostData[] AvailableGhosts
	{
		get { return s_availableGhosts; }
	}
	
	public static int SelectedGhostIndex
	{
		get { return s_selectedGhostIndex; }
		// An out-of-range value is ignored and the previous index is kept.
		set { if (value >= 0 && value < s_availableGhosts.Length) s_selectedGhostIndex = value; }
	}

	public static bool IsForcedGhost { get { return s_forcedGhost != null; } }
	
	/// <summary>
	/// Returns the first ghost matching both name and score, or null.
	/// </summary>
	public static GhostData GetGhost(string pName, int pScore)
	{
		for(int l_i = 0; l_i < s_availableGhosts.Length; ++l_i)
		{
			if(s_availableGhosts[l_i].Name == pName && s_availableGhosts[l_i].Score == pScore)
			{
				return s_availableGhosts[l_i];
			}
		}
		return null;
	}
	
	public static void ForceGhost(GhostData pGhost)
	{
		s_forcedGhost = pGhost;
	}
	
	public static void OnReplayableLevelLoaded()
	{
		// The list is reset only when the level name changes, so reloading the same level keeps
		// the list and the selection.
		if(s_loadedLevel != Application.loadedLevelName)
		{
			s_loadedLevel = Application.loadedLevelName;
			s_selectedGhostIndex = 0;
			s_requestGhostDataError = null;
			
			s_availableGhosts = new GhostData[1];
			s_availableGhosts[0] = new PlayerGhostData(GetHighscoresTableName());
		}
	}
	
	public static void OnMainMenuLoaded()
	{
		s_forcedGhost = null;
		s_loadedLevel = null;
		s_requestedLevel = null;
		s_selectedGhostIndex = 0;
	}
	
	/// <summary>
	/// Clearing the marker makes the next RequestGhostData call query the server again.
	/// </summary>
	public static void ResetDownloadedList()
	{
		s_requestedLevel = null;
	}
	
	public static void RequestGhostData(MonoBehaviour pWorker, OnGhostDataReceived pCallback)
	{
		// The marker is set only inside the answer callback, so each call made before an answer
		// arrives sends its own request. A matching level just invokes the callback.
		if(s_requestedLevel != Application.loadedLevelName)
		{
			List<GhostData> l_availableGhosts = new List<GhostData>();
			string l_tableName = GetHighscoresTableName();
			
			l_availableGhosts.Add(new PlayerGhostData(l_tableName));

			// request available ghosts from server
			WebDatabase.GetReplaysList(pWorker, l_tableName, delegate(string pServerAnswer)
			{
				// The marker is set even on error, so a failed fetch is not repeated until
				// ResetDownloadedList or OnMainMenuLoaded clears it.
				s_requestedLevel = Application.loadedLevelName;
				
				if (WebDatabase.ResultCodes.IsAnyError(pServerAnswer))
				{
					// On any error the previous ghost list is kept; the not-found and connection
					// cases set the text without showing a popup.
					if(pServerAnswer == WebDatabase.ResultCodes.ERROR_TABLE_NOT_FOUND)
					{
						s_requestGhostDataError = "No ghost have been uploaded\nfor this level yet!";
					}
					else if (pServerAnswer == null)
					{
						s_requestGhostDataError = "Could not load replays!\nPlease check your internet connection!";
					}
					else
					{
						s_requestGhostDataError = "Sorry!\nServer error!\n"+pServerAnswer;
						UtilityGUI.ShowErrorMessage(s_requestGhostDataError);
					}

					if(pCallback != null)
					{
						pCallback();
					}
				}
				else if (pServerAnswer.Length > 0)
				{
					s_requestGhostDataError = null;

					GhostData.Category l_parseCategory = GhostData.Category.FRIEND;
					// Segment 0 is skipped. A segment without ';' moves the category one step
					// along the enum from FRIEND; other segments must be name;score;platform. For
					// example, "h#p1;1200;0#x#p2;900;1" yields p1 as FRIEND and p2 as ALL_TIME.
					string[] l_serverLines = pServerAnswer.Split('#');
					
					for(int i = 1; i < l_serverLines.Length; i++)
					{
						var l_data = l_serverLines[i].Split(';');
						if(l_data.Length == 1)
						{
							l_parseCategory = (GhostData.Category)((int)l_parseCategory+1);
						}
						else if(l_data.Length == 3)
						{
							MyConst.Platform l_platform = MyConst.Platform.PC;
							// int.Parse throws on a non-numeric field; platform numbers outside
							// the enum fall back to PC.
							int l_platformInt = int.Parse(l_data[2]);
							if(System.Enum.IsDefined(typeof(MyConst.Platform), l_platformInt))
							{
								l_platform = (MyConst.Platform)l_platformInt;
							}
							l_availableGhosts.Add(new GhostData(l_parseCategory, l_tableName, l_data[0], int.Parse(l_data[1]), l_platform));
						}
						else
						{
							Debug.LogError("UtilityGhost: RequestGhostData: corrupted ghost data at index '"+i+"' ('"+l_serverLines[i]+"')!\n"+pServerAnswer);
						}
					}
					// s_selectedGhostIndex is not reset here, so it may now point at a different
					// entry.
					s_availableGhosts = l_availableGhosts.ToArray();

					if(pCallback != null)
					{
						pCallback();
					}
				}
				else
				{
					// An empty answer keeps the previous list and clears the error.
					s_requestGhostDataError = null;

					if(pCallback != null)
					{
						pCallback();
					}
				}
			});
		}
		else if(pCallback != null)
		{
			pCallback();
		}
	}
	
	public static string GetHighscoresTableName()
	{ 
		// The level object is looked up once and cached. Unity's == null also matches a destroyed
		// object, so a new scene triggers a fresh lookup.
		if (s_currLevelBase == null)
		{
			s_currLevelBase = GameObject.FindObjectOfType(typeof(GUILevelBase)) as GUILevelBase;
		}
		if (s_currLevelBase == null)
		{
			Debug.LogError("UtilityGhost: getHighscoresTableName: Could not find an instance of the GUILevelBase class!");
			return string.Empty;
		}
		return s_currLevelBase.GetHighscoresTableName();
	}
}
