/// <summary>
/// Level editor edit target: terrain, objects, or nothing.
/// </summary>
public enum LE_EEditMode
{
  TERRAIN,
  OBJECT,
  NONE
}
