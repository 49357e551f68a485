using UnityEngine;

/// <summary>
/// Base of the editor's tools in the 3D view. The editor passes them the cursor (screen pixels,
/// origin bottom left) and the cursor action (left button or touch); camera moves are not theirs.
/// </summary>
public abstract class LE_GUI3dBase : MonoBehaviour, LE_IInputHandler
{
	private bool m_isInteractable = true;

	protected Vector3 m_cursorScreenCoords;
	protected bool m_isCursorAction = false;

	/// <summary>The right window edit mode in which this tool works.</summary>
	public abstract LE_EEditMode ActiveEditMode { get; }

	/// <summary>False while the cursor is over the GUI or another tool is active.</summary>
	public virtual bool IsInteractable
	{
		get { return m_isInteractable; }
		set { m_isInteractable = value; }
	}

	public virtual void SetCursorPosition(Vector3 p_cursorScreenCoords)
	{
		m_cursorScreenCoords = p_cursorScreenCoords;
	}

	public virtual void SetIsCursorAction(bool p_isCursorAction)
	{
		m_isCursorAction = p_isCursorAction;
	}

	public void MoveCamera(Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords)
	{
	}

	public void RotateCamera(Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords)
	{
	}

	/// <summary>The ray from the main camera through the cursor.</summary>
	protected Ray GetCursorRay()
	{
		return Camera.main.ScreenPointToRay(m_cursorScreenCoords);
	}
}
