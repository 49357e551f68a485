/// <summary>
/// Object transform tool: none, move, rotate or scale.
/// </summary>
public enum LE_EObjectEditMode
{
  NO_EDIT,
  MOVE,
  ROTATE,
  SCALE
}
