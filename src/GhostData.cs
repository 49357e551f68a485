/*
 * Describes one leaderboard ghost (category, table, player name, score, platform) and fetches its
 * replay string on demand. Download first checks a static cache shared by all instances and keyed
 * by table, name and score. Otherwise it asks WebDatabase for the replay and stores a usable
 * answer in both ReplayData and the cache. The two private flags block a second request while one
 * is pending and let the progress property report completion after a failure.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhostData
{
	public GhostData(Category pScoreCategory, string pTableName, string pName, int pScore, MyConst.Platform pPlatform)
	{
		ScoreCategory = pScoreCategory;
		TableName = pTableName;
		Name = pName;
		Score = pScore;
		Platform = pPlatform;
		ReplayData = null;
	}
	
	public enum Category
	{
		FRIEND,
		ALL_TIME,
		MONTH,
		WEEK,
		DAY,
		LOCAL
	}
	
	/// <summary>
	/// Set when a request starts; Download does nothing more while it is true.
	/// </summary>
	private bool m_isDownloading = false;
	private bool m_isError = false;
	
	
	private static Dictionary<string, string> s_cachedGhosts = new Dictionary<string, string>();

	public static string CategoryToString(Category pCategory)
	{
		switch (pCategory)
		{
			case Category.FRIEND:
				return "Friends";
			case Category.ALL_TIME:
				return "All Time";
			case Category.MONTH:
				return "Month";
			case Category.WEEK:
				return "Week";
			case Category.DAY:
				return "24h";
			default:
				return "Local";
		}
	}
	

	public virtual Category ScoreCategory { get; protected set; }
	public virtual string TableName { get; protected set; }
	public virtual string Name { get; protected set; }
	public virtual int Score { get; protected set; }
	public virtual MyConst.Platform Platform { get; protected set; }
	
	public virtual string ReplayData { get; protected set; }
	/// <summary>
	/// Only ever 0 or 1: it becomes 1 once replay data is present or a download has failed.
	/// </summary>
	public virtual float ReplayDataDownloadProgress { get { return ReplayData != null || m_isError ? 1 : 0; } }


	public virtual void Download(MonoBehaviour pWorker)
	{
		if(string.IsNullOrEmpty(ReplayData) && !m_isDownloading)
		{
			m_isDownloading = true;
			m_isError = false;
			
			string cachedData;
			// Key example: table "T", name "p1" and score 1200 give "T#p1#1200".
			if(s_cachedGhosts.TryGetValue(TableName + "#" + Name + "#" + Score, out cachedData))
			{
				ReplayData = cachedData;
				return;
			}
		
			WebDatabase.GetReplay(pWorker, TableName, Name, Score, delegate(string pServerAnswer) {
				if(WebDatabase.ResultCodes.IsAnyError(pServerAnswer))
				{
					if (pServerAnswer == null)
					{
						UtilityGUI.ShowErrorMessage("Could not load replay!\nPlease check your internet connection!");
					}
					else
					{
						UtilityGUI.ShowErrorMessage("Sorry!\nServer error!\n" + pServerAnswer);
					}
					
					m_isError = true;
					m_isDownloading = false;
					return;
				}
				else if(pServerAnswer.Length > 5)
				{
					// Answers of five characters or fewer go to the corrupted branch below instead
					// of being stored.
					ReplayData = pServerAnswer;
					s_cachedGhosts[TableName + "#" + Name + "#" + Score] = pServerAnswer;
				}
				else
				{
					m_isError = true;
					Debug.LogError("GhostData: Download: corrupted replay data!\n"+pServerAnswer);
				}
			});
		}
	}
}
