using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Database variable cache: returns the cached DBVar for an ID, creating it on first use.
/// </summary>
public static class DBVarCreator {
	private static Dictionary <string, DBVar<bool>> s_cachedVarsBool = new Dictionary <string, DBVar<bool>> ();
	private static Dictionary <string, DBVar<int>> s_cachedVarsInt = new Dictionary <string, DBVar<int>> ();
	private static Dictionary <string, DBVar<float>> s_cachedVarsFloat = new Dictionary <string, DBVar<float>> ();
	private static Dictionary <string, DBVar<string>> s_cachedVarsString = new Dictionary <string, DBVar<string>> ();

	#region gets
	
	/// <summary>
	/// returns the cached bool variable, creating it with the default value if missing
	/// </summary>
	public static DBVar<bool> GetOrCreateBool(DBVarType p_varType, string p_varID, bool p_default){
		DBVar<bool> value;
		if (!s_cachedVarsBool.TryGetValue(p_varID, out value)){
			value = new DBVar<bool> (p_varType, p_varID, p_default);
			s_cachedVarsBool.Add (p_varID, value);
		}
		return value;
	}
	/// <summary>
	/// returns the cached int variable, creating it with the default value if missing
	/// </summary>
	public static DBVar<int> GetOrCreateInt(DBVarType p_varType, string p_varID, int p_default){
		DBVar<int> value;
		if (!s_cachedVarsInt.TryGetValue(p_varID, out value)){
			value = new DBVar<int> (p_varType, p_varID,p_default);
			s_cachedVarsInt.Add (p_varID, value);
		}
		return value;
	}
	
	/// <summary>
	/// returns the cached float variable, creating it with the default value if missing
	/// </summary>
	public static DBVar<float> GetOrCreateFloat(DBVarType p_varType, string p_varID, float p_default){
		DBVar<float> value;
		if (!s_cachedVarsFloat.TryGetValue(p_varID, out value)){
			value = new DBVar<float> (p_varType, p_varID,p_default);
			s_cachedVarsFloat.Add (p_varID, value);
		}
		return value;
	}
	
	/// <summary>
	/// returns the cached string variable, creating it with the default value if missing
	/// </summary>
	public static DBVar<string> GetOrCreateString(DBVarType p_varType, string p_varID, string p_default){
		DBVar<string> value;
		if (!s_cachedVarsString.TryGetValue(p_varID, out value)){
			value = new DBVar<string> (p_varType, p_varID,p_default);
			s_cachedVarsString.Add (p_varID, value);
		}
		return value;
	}
	
	#endregion
}
