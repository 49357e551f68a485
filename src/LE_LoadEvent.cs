using System;

/// <summary>
/// Hands OnLoad listeners the two callbacks that rebuild the level from saved data and meta bytes.
/// </summary>
public class LE_LoadEvent : EventArgs
{
	private readonly Action<byte[]> m_loadLevelDataFromBytesCallback;
	private readonly Action<byte[]> m_loadLevelMetaFromBytesCallback;

	public LE_LoadEvent(Action<byte[]> p_loadLevelDataFromBytesCallback, Action<byte[]> p_loadLevelMetaFromBytesCallback)
	{
		m_loadLevelDataFromBytesCallback = p_loadLevelDataFromBytesCallback;
		m_loadLevelMetaFromBytesCallback = p_loadLevelMetaFromBytesCallback;
	}

	/// <summary>Replaces the terrain and objects with the ones in the given level data.</summary>
	public Action<byte[]> LoadLevelDataFromBytesCallback
	{
		get { return m_loadLevelDataFromBytesCallback; }
	}

	/// <summary>Applies the given level meta (the level icon).</summary>
	public Action<byte[]> LoadLevelMetaFromBytesCallback
	{
		get { return m_loadLevelMetaFromBytesCallback; }
	}
}
