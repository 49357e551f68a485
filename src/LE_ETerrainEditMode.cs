/// <summary>
/// Terrain tools; CHANGE_HEIGHT is zero, so it is the enum's default value.
/// </summary>
public enum LE_ETerrainEditMode
{
  CHANGE_HEIGHT = 0, // + or -
  CHANGE_HEIGHT_TO_TARGET_VALUE, // to arbitrary value
  SMOOTH_HEIGHT, // smooth out existing heights
  DRAW_TEXTURE
}
