/*
 * Immutable descriptor of one stored value, holding its storage type, string key and fallback
 * value, all fixed at construction and read by the database getters and setters.
 */
using System;
using UnityEngine;

public class DBVar<T> {
	
	private readonly string m_id;
	private readonly DBVarType m_type;
	private readonly T m_defaultValue;

	//expected order of definition is (type, ID, default value)
	public DBVar (DBVarType p_type, int p_ID, T p_defaultValue) : this (p_type, p_ID.ToString(), p_defaultValue) {}
	/// <summary>
	/// The int overload forwards here with its ID turned into a string by ToString, so an int ID 7
	/// and the string ID "7" name the same key.
	/// </summary>
	public DBVar (DBVarType p_type, string p_ID, T p_defaultValue) {
		m_type = p_type;
		m_id = p_ID;
		m_defaultValue = p_defaultValue;
	}

	public string ID {
		get { return m_id; }
	}

	public DBVarType Type {
		get {
			return m_type;
		}
	}

	public T DefaultValue {
		get {
			return m_defaultValue;
		}
	}

	public override string ToString () {
		return ID + "_" + Type;
	}
}
