using UnityEngine;

/// <summary>
/// Base of the on-screen touch controls: the jump and grab button rects and the button sizes, in
/// screen pixels. The big button's size follows the "button size" setting.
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
}
