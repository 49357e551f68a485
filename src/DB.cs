using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

//summary: saves a savefile with player values.
//WARNING: DBVarType.HARD_DRIVE is supported for string data only!


public static class DB
{
	public static Dictionary<string, string> m_localFile = new Dictionary<string, string> ();

	public static Action<DBVarType> OnSave {
		get;
		set;
	}
	
	#region ENGINE
	
	/// <summary>
	/// 1) loads the text file containing the local database entries;
	/// 2) after that <b>DB.GetString</b> with <b>DBVarType.HARD_DRIVE</b> type reads the loaded values;
	/// 3) if a new value is set <b>DB.SetString</b> with <b>DBVarType.HARD_DRIVE</b> type then the value in memory will be updated and the whole file will be re-written.
	/// </summary>
	public static IEnumerator LoadLocalFile () {
		WWW wwwLocalFile = new WWW (databaseFileURL);
		yield return wwwLocalFile;
	
		//succeded!
		if (string.IsNullOrEmpty (wwwLocalFile.error) && wwwLocalFile.text.Length >= 3) {
			string[] entries = wwwLocalFile.text.Split ('#');
			for (int i = 0; i < entries.Length; i ++) {
				string[] keyValue = entries [i].Split (';');
				if (keyValue.Length == 2) {
					m_localFile.Add (keyValue[0], keyValue[1]);
				} else {
					Debug.LogError ("DB: LoadLocalFile: syntax error while parsing local database file at '..." + entries[i] + "...'!");
				}
			}
		} else {
			Debug.LogError ("DB: LoadLocalFile: could not load local database file at '" + wwwLocalFile.url + "'.\n" + wwwLocalFile.error);
		}
	}
	
	#endregion

	#region GETTERS
	
	/// <summary>
	/// simple get with specific default value.
	/// </summary>
	public static bool GetBool (DBVar<bool> pVar) {
		if (pVar.Type == DBVarType.HARD_DRIVE) {
			Debug.LogError ("DB: GetBool: DBVarType.HARD_DRIVE is supported for string type only!");
			return pVar.DefaultValue;
		}
		if (PlayerPrefsCached.HasIntKey (pVar.ID)) {
			return PlayerPrefsCached.GetInt (pVar.ID) == 0 ? false : true;
		} else {
			return pVar.DefaultValue;
		}
	}

	/// <summary>
	/// simple get with specific default value.
	/// </summary>
	public static int GetInt (DBVar<int> pVar) {
		if (pVar.Type == DBVarType.HARD_DRIVE) {
			// DBVarType.HARD_DRIVE is based on string - casting the data may cause trouble
			Debug.LogError ("DB: GetInt: DBVarType.HARD_DRIVE is supported for string type only!");
			return pVar.DefaultValue;
		}
		return PlayerPrefsCached.GetInt (pVar.ID, pVar.DefaultValue);
	}

	/// <summary>
	/// simple get with specific default value.
	/// </summary>
	public static float GetFloat (DBVar<float> pVar) {
		if (pVar.Type == DBVarType.HARD_DRIVE) {
			Debug.LogError ("DB: GetFloat: DBVarType.HARD_DRIVE is supported for string type only!");
			return pVar.DefaultValue;
		}
		return PlayerPrefsCached.GetFloat (pVar.ID, pVar.DefaultValue);
	}

	/// <summary>
	/// simple get with specific default value.
	/// </summary>
	public static string GetString (DBVar<string> pVar) {
		if (pVar.Type == DBVarType.HARD_DRIVE) {
			string value;
			if (m_localFile.TryGetValue (pVar.ID, out value)) {
				return  value;
			} else {
				return pVar.DefaultValue;
			}
		}

		return PlayerPrefsCached.GetString (pVar.ID, pVar.DefaultValue);
	}
	
	#endregion
	#region SETTERS
	
	/// <summary>
	/// Sets the value for bool data type
	/// </summary>
	/// <param name="pVar">P variable.</param>
	/// <param name="pNewValue">P new value.</param>
	public static void SetBool (DBVar<bool> pVar, bool pNewValue) {
		if (pVar.Type == DBVarType.HARD_DRIVE) {
			Debug.LogError ("DB: SetBool: DBVarType.HARD_DRIVE is supported for string type only!");
		} else {
			int intValue = pNewValue ? 1 : 0;
			if (PlayerPrefsCached.HasIntKey (pVar.ID) && PlayerPrefsCached.GetInt (pVar.ID) == intValue) {
				//no need to override current value...
			} else {
				PlayerPrefsCached.SetInt (pVar.ID, intValue);
				save (pVar.Type);
			}
		}
	}

	/// <summary>
	/// Sets the value for integer data type
	/// </summary>
	/// <param name="pVar">P variable.</param>
	/// <param name="pNewValue">P new value.</param>
	public static void SetInt (DBVar<int> pVar, int pNewValue) {
		if (pVar.Type == DBVarType.HARD_DRIVE) {
			// DBVarType.HARD_DRIVE is based on string - casting the data may cause trouble
			Debug.LogError ("DB: SetBool: DBVarType.HARD_DRIVE is supported for string type only!");
		} else {
			if (PlayerPrefsCached.HasIntKey (pVar.ID) && PlayerPrefsCached.GetInt (pVar.ID) == pNewValue) {
				//no need to override current value...
			} else {
				PlayerPrefsCached.SetInt (pVar.ID, pNewValue);
				save (pVar.Type);
			}
		}
	}

	/// <summary>
	/// Sets the float.
	/// </summary>
	/// <param name="pVar">P variable.</param>
	/// <param name="pNewValue">P new value.</param>
	public static void SetFloat (DBVar<float> pVar, float pNewValue) {
		if (pVar.Type == DBVarType.HARD_DRIVE) {
			Debug.LogError ("DB: SetBool: DBVarType.HARD_DRIVE is supported for string type only!");
		} else {
			if (PlayerPrefsCached.HasFloatKey (pVar.ID) && PlayerPrefsCached.GetFloat (pVar.ID) == pNewValue) {
				//no need to override current value...
			} else {
				PlayerPrefsCached.SetFloat (pVar.ID, pNewValue);
				save (pVar.Type);
			}
		}
	}

	/// <summary>
	/// Sets the string.
	/// </summary>
	/// <param name="pVar">P variable.</param>
	/// <param name="pNewValue">P new value.</param>
	public static void SetString (DBVar<string> pVar, string pNewValue) {
		if (pVar.Type == DBVarType.HARD_DRIVE) {
			//update the value in the memory
			m_localFile [pVar.ID] = pNewValue;
			// save the file
			saveLocalFile ();
		} else {
			if (PlayerPrefsCached.HasStringKey (pVar.ID) && PlayerPrefsCached.GetString (pVar.ID) == pNewValue) {
				//no need to override the same value again....
				return;
			} else {
				PlayerPrefsCached.SetString (pVar.ID, pNewValue);
			}
		}

		//save all
		save (pVar.Type);
	}

	#endregion
	
	/// <summary>
	/// Reset individual property.
	/// </summary>
	public static void Reset<T> (DBVar<T> pVar) {
		if (pVar.Type == DBVarType.HARD_DRIVE) {
			Debug.LogError ("DB: Reset: is not supported for DBVarType.HARD_DRIVE yet!");
		} else {
			if (PlayerPrefsCached.HasKey (pVar.ID)) {
				PlayerPrefsCached.DeleteKey (pVar.ID);
				save (pVar.Type);
			} else {
				//already delete and saved...
			}
		}
	}

	/// <summary>
	/// Resets to zero all
	/// </summary>
	public static void ResetAll () {
		PlayerPrefsCached.DeleteAll ();
		PlayerPrefsCached.Save ();
	}

	private static void save (DBVarType pType) {
		PlayerPrefsCached.Save ();

		if (OnSave != null) {
			OnSave (pType);
		}
	}

	#region WORK WITH FILE
	
	private static string databaseFileName { get { return Application.persistentDataPath + "/"; } }
	private static string databaseFileURL { get { return "file://" + databaseFileName; } }
	
	private static void saveLocalFile () {
		Debug.LogError ("//TODO: if this is needed search for DB_HARD_DRIVE");
		
		StringBuilder sb = new StringBuilder ();
		foreach (KeyValuePair<string, string> item in m_localFile) {
			if (sb.Length > 0) {
				sb.Append ("#");
			}
			sb.Append (item.Key);
			sb.Append (";");
			sb.Append (item.Value);
		}

		UtilityPlatformIO.SaveToFile (databaseFileName, sb.ToString ());
	}

	#endregion
}
