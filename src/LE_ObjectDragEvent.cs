using System;
using UnityEngine;

/// <summary>
/// Raised every frame while an object icon is dragged over the level. Listeners may forbid the
/// drop by clearing IsObjectPlaceable and giving a Message to show.
/// </summary>
public class LE_ObjectDragEvent : EventArgs
{
	private readonly LE_Object m_prefab;
	private readonly string m_resourcePath;
	private readonly Vector3 m_position;

	public LE_ObjectDragEvent(LE_Object p_prefab, string p_resourcePath, Vector3 p_position, bool p_isObjectPlaceable, string p_message)
	{
		m_prefab = p_prefab;
		m_resourcePath = p_resourcePath;
		m_position = p_position;
		IsObjectPlaceable = p_isObjectPlaceable;
		Message = p_message;
	}

	/// <summary>The dragged prefab.</summary>
	public LE_Object Prefab { get { return m_prefab; } }
	/// <summary>The Resources path of the dragged prefab.</summary>
	public string ResourcePath { get { return m_resourcePath; } }
	/// <summary>Where the object would be placed.</summary>
	public Vector3 Position { get { return m_position; } }
	/// <summary>Whether a drop here places the object.</summary>
	public bool IsObjectPlaceable { get; set; }
	/// <summary>The reason shown when the object is not placeable.</summary>
	public string Message { get; set; }
}
