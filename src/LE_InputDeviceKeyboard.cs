/*
 * Turns WASD or arrow keys into a movement vector and sends it to the handler's MoveCamera, with
 * zero as the first argument. Each key adds a unit axis, the sum is scaled by 6, and it is scaled
 * by 5 more while either Shift is held.
 */
using UnityEngine;

public class LE_InputDeviceKeyboard : LE_InputDeviceBase
{
	private const float MOVE_SPEED = 6f;
	private const float MOVE_SPEED_SHIFT_FACTOR = 5f;

	public LE_InputDeviceKeyboard(LE_IInputHandler p_inputHandler) : base(p_inputHandler)
	{
	}

	public override void Update()
	{
		Vector3 moveDir = Vector3.zero;
		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
		{
			moveDir += Vector3.left;
		}
		if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
		{
			moveDir += Vector3.right;
		}
		if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
		{
			moveDir += Vector3.back;
		}
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
		{
			moveDir += Vector3.forward;
		}
		moveDir *= MOVE_SPEED;
		// Opposite keys cancel, so A with D pressed gives zero and no call is made. W with D gives
		// (6, 0, 6), or (30, 0, 30) with Shift.
		if (moveDir.sqrMagnitude != 0f)
		{
			if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			{
				moveDir *= MOVE_SPEED_SHIFT_FACTOR;
			}
			m_inputHandler.MoveCamera(Vector3.zero, moveDir);
		}
	}

	public override void Destroy()
	{
	}
}
