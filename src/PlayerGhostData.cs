/*
 * Represents the local player's best run. The name is fixed, and score and replay are read from DB
 * on each access for the table UtilityGhost reports. The setters discard values, and Download does
 * nothing.
 */
using UnityEngine;

public class PlayerGhostData : GhostData
{
	public PlayerGhostData(string p_tableName) : base(Category.LOCAL, p_tableName, string.Empty, 0, MyConst.GetPlatform())
	{
	}
	
	public override string Name { get { return "you"; } protected set {} }
	public override int Score { get { return DB.GetInt(DBVars.LocalScore(UtilityGhost.GetHighscoresTableName(), 0)); } protected set {} }
	public override string ReplayData { get { string data = DB.GetString(DBVars.LocalReplay(UtilityGhost.GetHighscoresTableName())); return string.IsNullOrEmpty(data) ? null : data; } protected set {} }
	public override float ReplayDataDownloadProgress { get { return 1; } }

	public override void Download(MonoBehaviour pWorker)
	{
	}
}
