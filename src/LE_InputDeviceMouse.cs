/*
 * Sends the mouse position every frame and the left button as the cursor action. Dragging with the
 * right button rotates the camera, dragging with the middle button pans it.
 */
using UnityEngine;

public class LE_InputDeviceMouse : LE_InputDeviceBase
{
	private bool m_isCursorAction = false;
	private Vector3 m_lastPosition;

	public LE_InputDeviceMouse(LE_IInputHandler p_inputHandler) : base(p_inputHandler)
	{
		m_lastPosition = Input.mousePosition;
	}

	public override void Update()
	{
		Vector3 position = Input.mousePosition;
		m_inputHandler.SetCursorPosition(position);
		bool isCursorAction = Input.GetMouseButton(0);
		if (isCursorAction != m_isCursorAction)
		{
			m_isCursorAction = isCursorAction;
			m_inputHandler.SetIsCursorAction(isCursorAction);
		}
		if (position != m_lastPosition)
		{
			if (Input.GetMouseButton(1))
			{
				m_inputHandler.RotateCamera(m_lastPosition, position);
			}
			else if (Input.GetMouseButton(2))
			{
				// grab the level: the camera moves against the drag
				m_inputHandler.MoveCamera(position, m_lastPosition);
			}
		}
		m_lastPosition = position;
	}

	public override void Destroy()
	{
	}
}
