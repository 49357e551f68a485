/*
 * Hands OnSave listeners the level and metadata bytes that were just saved, plus a count, all
 * fixed at construction.
 */
using System;

public class LE_SaveEvent : EventArgs {
	private readonly byte[] m_savedLevelData;
	private readonly byte[] m_savedLevelMeta;
	private readonly int m_removedDuplicatesCount;

	public LE_SaveEvent(byte[] p_savedLevelData, byte[] p_savedLevelMeta, int p_removedDuplicatesCount) {
		m_savedLevelData = p_savedLevelData;
		m_savedLevelMeta = p_savedLevelMeta;
		m_removedDuplicatesCount = p_removedDuplicatesCount;
	}

	/// <summary>
	/// The stored array is returned as-is, so a listener writing into it changes what others see.
	/// </summary>
	public byte[] SavedLevelData {
		get { return m_savedLevelData; }
	}

	public byte[] SavedLevelMeta {
		get { return m_savedLevelMeta; }
	}

	public int RemovedDuplicatesCount {
		get { return m_removedDuplicatesCount; }
	}
}
