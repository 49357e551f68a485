/*
 * Abstract simple popup that registers itself with its parent window and adds a headline text plus
 * optional content to the button-action popup base.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////////
public abstract class GUIWindowPopupSimpleBase : GUIMyWindowPopupBtnActionBase
{
  public GUIWindowPopupSimpleBase(GUIBase parent, GUIMyWindowBase parentWindow, Rect rect, string headLine,
                                   GUIMyElementBase content, string[] buttonNames,
                                   string headLineStyle) : base(parent, rect, buttonNames, 10.0f, 60.0f, 135.0f)
  {
    parentWindow.SetPopup(this);

    AddElement(new GUIMyText(rect, headLine, headLineStyle));

    // Null content gives a popup with only the headline.
    if (content != null)
    {
      AddElement(content);
    }
  }
}
