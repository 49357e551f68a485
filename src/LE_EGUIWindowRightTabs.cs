/// <summary>
/// Tabs of the editor's right window: terrain, objects, level, help.
/// </summary>
public enum LE_EGUIWindowRightTabs
{
  TERRAIN,
  OBJECTS,
  LEVEL,
  HELP
}
