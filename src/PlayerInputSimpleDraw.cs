using UnityEngine;

/// <summary>
/// Base of the on-screen touch controls: the jump and grab button rects and the button sizes, in
/// screen pixels. The big button's size follows the "button size" setting. A finger on the jump or
/// grab button holds it.
/// </summary>
public abstract class PlayerInputSimpleDraw : PlayerInputDevice
{
	/// <summary>
	/// Side of the big (jump) button.
	/// </summary>
	protected readonly float BIG_CTRL_BTN_SIZE;
	/// <summary>
	/// Side of the small (grab) button.
	/// </summary>
	protected readonly float SMALL_CTRL_BTN_SIZE;
	/// <summary>
	/// Gap between the buttons.
	/// </summary>
	protected readonly float CTRL_BTN_OFFSET;

	protected Rect m_jumpBtnRect;
	protected Rect m_grabBtnRect;

	protected PlayerInputSimpleDraw()
	{
		BIG_CTRL_BTN_SIZE = Screen.height * Mathf.Lerp(0.2f, 0.35f, GUIMySettings.ButtonControlSize);
		SMALL_CTRL_BTN_SIZE = BIG_CTRL_BTN_SIZE * 0.7f;
		CTRL_BTN_OFFSET = BIG_CTRL_BTN_SIZE * 0.1f;
	}

	public override bool IsJump { get { return IsTouched(m_jumpBtnRect); } }
	/// <summary>
	/// Slide is never reported by the touch controls.
	/// </summary>
	public override bool IsSlide { get { return false; } }
	public override bool IsGrab { get { return IsTouched(m_grabBtnRect); } }

	/// <summary>
	/// Draws the jump and grab buttons; the devices draw their own controls after them.
	/// </summary>
	public override void Draw()
	{
		GUI.Box(m_jumpBtnRect, "jump");
		GUI.Box(m_grabBtnRect, "grab");
	}

	public override void SaveCurrentAsCalibration() { }

	/// <summary>
	/// Finds the first finger down inside p_rect (a lifted one no longer counts); o_position is in
	/// screen pixels with the origin at the top left, as the rects are.
	/// </summary>
	protected static bool GetTouch(Rect p_rect, out Vector2 o_position)
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			o_position = new Vector2(touch.position.x, Screen.height - touch.position.y);
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && p_rect.Contains(o_position))
				return true;
		}
		o_position = Vector2.zero;
		return false;
	}

	protected static bool IsTouched(Rect p_rect)
	{
		Vector2 position;
		return GetTouch(p_rect, out position);
	}
}
