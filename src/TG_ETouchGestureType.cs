/// <summary>
/// Touch gestures: tap, zoom, and presses with one to four fingers.
/// </summary>
public enum TG_ETouchGestureType
{
  TAP,
  ZOOM,
  PRESS_1_FINGER,
  PRESS_2_FINGER,
  PRESS_3_FINGER,
  PRESS_4_FINGER
}
