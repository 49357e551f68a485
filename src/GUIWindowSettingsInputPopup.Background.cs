using UnityEngine;

public partial class GUIWindowSettingsInputPopup
{
  /// <summary>
  /// Adds the background boxes of one player tab: keyboard keys on the left, joystick buttons on the right,
  /// leaving the popup's centred bottom button free. Gives the same rects for every tab.
  /// </summary>
  private void RebuildTabBackground(GUIMyContainer p_tab, Rect p_tabBoxRect, out Rect p_keyboardBoxRect, out Rect p_joystickBoxRect)
  {
    float centerX = MyConst.Rects.INPUT_SETTINGS.center.x;
    p_keyboardBoxRect = new Rect(p_tabBoxRect.xMin, p_tabBoxRect.yMin + 35f, centerX - 57.5f - p_tabBoxRect.xMin, 6f * 65f + 10f);
    p_joystickBoxRect = new Rect(centerX + 20f, p_tabBoxRect.yMin + 90f, p_tabBoxRect.xMax - centerX - 20f, p_tabBoxRect.height - 90f);
    p_tab.Add(new GUIMyBox(p_keyboardBoxRect, string.Empty, "v3_box_inner"));
    p_tab.Add(new GUIMyBox(p_joystickBoxRect, string.Empty, "v3_box_inner"));
  }
}
