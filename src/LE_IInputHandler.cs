/*
 * Editor input sink for cursor position and cursor action flag, plus camera moves or rotations
 * between two screen points.
 */
using UnityEngine;

public interface LE_IInputHandler
{
  void SetCursorPosition(Vector3 p_cursorScreenCoords);
  void SetIsCursorAction(bool p_isCursorAction);
  void MoveCamera(Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords);
  void RotateCamera(Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords);
}
