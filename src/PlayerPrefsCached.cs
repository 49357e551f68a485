using System;
using System.Collections.Generic;
using UnityEngine;

//we're using PlayerPrefsCached cache instead of raw PlayerPrefs
//* creates much less GC collect events
//* works much faster then PlayerPrefs.GetInt/GetFloat/GetString (in release versions)
public static class PlayerPrefsCached
{
	private static Dictionary<string, int> m_intCache = new Dictionary<string, int>();
	private static Dictionary<string, float> m_floatCache = new Dictionary<string, float>();
	private static Dictionary<string, string> m_stringCache = new Dictionary<string, string>();

	/// <summary>Returns true if key exists in the preferences store.</summary>
	public static bool HasKey(string p_key)
	{
		return PlayerPrefs.HasKey(p_key);
	}

	/// <summary>Removes key and its corresponding value from the preferences.</summary>
	public static void DeleteKey(string p_key)
	{
		if (!m_intCache.Remove(p_key) && !m_floatCache.Remove(p_key))
			m_stringCache.Remove(p_key);

		PlayerPrefs.DeleteKey(p_key);
	}

	/// <summary> Removes all keys and values from the preferences. Use with caution. </summary>
	public static void DeleteAll()
	{
		m_intCache.Clear();
		m_floatCache.Clear();
		m_stringCache.Clear();
		PlayerPrefs.DeleteAll();
	}

	/// <summary> Writes all modified preferences to disk.</summary>
	public static void Save()
	{
		PlayerPrefs.Save();
	}

	/// <summary> Returns true if key exists in the preferences.</summary>
	public static bool HasIntKey(string p_key)
	{
		return PlayerPrefs.HasKey(p_key);
	}

	/// <summary> Returns the value corresponding to key in the preference file if it exists.</summary>
	public static int GetInt(string p_key)
	{
		int value;
		if (!m_intCache.TryGetValue(p_key, out value))
		{
			value = PlayerPrefs.GetInt(p_key);
			m_intCache.Add(p_key, value);
		}

		return value;
	}

	/// <summary> Returns the value corresponding to key in the preference file if it exists.</summary>
	public static int GetInt(string p_key, int p_default)
	{
		int value;
		if (!m_intCache.TryGetValue(p_key, out value))
		{
			value = PlayerPrefs.GetInt(p_key, p_default);
			m_intCache.Add(p_key, value);
		}

		return value;
	}

	/// <summary>Sets the value of the preference identified by key.</summary>
	public static void SetInt(string p_key, int p_value)
	{
		PlayerPrefs.SetInt(p_key, p_value);
		m_intCache[p_key] = p_value;
	}

	/// <summary> Returns true if key exists in the preferences.</summary>
	public static bool HasFloatKey(string p_key)
	{
		return PlayerPrefs.HasKey(p_key);
	}

	/// <summary> Returns the value corresponding to key in the preference file if it exists.</summary>
	public static float GetFloat(string p_key)
	{
		float value;
		if (!m_floatCache.TryGetValue(p_key, out value))
		{
			value = PlayerPrefs.GetFloat(p_key);
			m_floatCache.Add(p_key, value);
		}

		return value;
	}

	/// <summary> Returns the value corresponding to key in the preference file if it exists.</summary>
	public static float GetFloat(string p_key, float p_default)
	{
		float value;
		if (!m_floatCache.TryGetValue(p_key, out value))
		{
			value = PlayerPrefs.GetFloat(p_key, p_default);
			m_floatCache.Add(p_key, value);
		}

		return value;
	}

	/// <summary>Sets the value of the preference identified by key.</summary>
	public static void SetFloat(string p_key, float p_value)
	{
		PlayerPrefs.SetFloat(p_key, p_value);
		m_floatCache[p_key] = p_value;
	}

	/// <summary> Returns true if key exists in the preferences.</summary>
	public static bool HasStringKey(string p_key)
	{
		return PlayerPrefs.HasKey(p_key);
	}

	/// <summary> Returns the value corresponding to key in the preference file if it exists.</summary>
	public static string GetString(string p_key)
	{
		string value;
		if (!m_stringCache.TryGetValue(p_key, out value))
		{
			value = PlayerPrefs.GetString(p_key);
			m_stringCache.Add(p_key, value);
		}

		return value;
	}

	/// <summary> Returns the value corresponding to key in the preference file if it exists.</summary>
	public static string GetString(string p_key, string p_default)
	{
		string value;
		if (!m_stringCache.TryGetValue(p_key, out value))
		{
			value = PlayerPrefs.GetString(p_key, p_default);
			m_stringCache.Add(p_key, value);
		}

		return value;
	}

	/// <summary>Sets the value of the preference identified by key.</summary>
	public static void SetString(string p_key, string p_value)
	{
		PlayerPrefs.SetString(p_key, p_value);
		m_stringCache[p_key] = p_value;
	}
}
