/*
 * Gathers string key/value metadata from save listeners into one shared dictionary, then copies it
 * into an array for the saver.
 */
using System;
using System.Collections.Generic;

public class LE_CollectMetaDataEvent : EventArgs {
	private readonly Dictionary<string, string> m_levelMetaData = new Dictionary<string, string>();

	public LE_CollectMetaDataEvent() {}

	public Dictionary<string, string> LevelMetaData {
		get { return m_levelMetaData; }
	}

	/// <summary>
	/// The array follows dictionary enumeration order, and an empty dictionary yields an empty
	/// array.
	/// </summary>
	public KeyValuePair<string, string>[] GetCollectedMetaData() {
		KeyValuePair<string, string>[] pairs = new KeyValuePair<string, string>[m_levelMetaData.Count];

		int i = 0;
		foreach (KeyValuePair<string, string> metaData in m_levelMetaData) {
			pairs[i] = metaData;
			i++;
		}

		return pairs;
	}
}
