/// <summary>
/// Control input modes: buttons, joystick, tilt or keyboard.
/// </summary>
public enum ControlModeType
{
  BUTTONS,
  JOYSTICK,
  TILT,
  KEYBOARD
}
