/// <summary>
/// Identifies the menu windows, from login and main through community levels.
/// </summary>
public enum GUIWindowType
{
  LOGIN,
  MAIN,
  PLAY,
  SETTINGS,
  CONTROLS,
  CREDITS,
  COMMUNITY_LEVELS
}
