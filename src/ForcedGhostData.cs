/*
 * A ghost entry whose replay string is set directly through Force instead of being downloaded.
 */
using UnityEngine;

public class ForcedGhostData : GhostData
{
	public ForcedGhostData(Category pScoreCategory, string pTableName, string pName, int pScore, MyConst.Platform pPlatform) : base(pScoreCategory, pTableName, pName, pScore, pPlatform)
	{
	}
	
	public void Force(string pReplayData)
	{
		ReplayData = pReplayData;
	}
}
