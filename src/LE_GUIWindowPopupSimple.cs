/*
 * A popup with a headline, a separator line, optional content and a row of buttons; its layout
 * values come from LE_Config.
 */
using UnityEngine;

public class LE_GUIWindowPopupSimple : GUIMyWindowPopupBtnActionBase
{
	public LE_GUIWindowPopupSimple(GUIMyISoundHandler p_sound, LE_Config p_conf, Rect p_rect, string p_headline, GUIMyElementBase p_content, string[] p_buttonNames) : 
		base (p_sound, p_rect, p_buttonNames, 2.0f * p_conf.Padding, p_conf.ButtonHeight, p_conf.ButtonWidth)
	{
		m_bgBox.AddHeadline(p_conf.PopupHeadlineHeight + p_conf.PopupHeadlineSeparatorOffset, p_conf.PopupHeadlineSeparatorSize, p_conf.PopupHeadlineSeparatorStyle);
		// The headline is placed with the full popup rectangle, and its position inside that area
		// comes from PopupHeadlineStyle.
		AddElement(new GUIMyText(p_rect, p_headline, p_conf.PopupHeadlineStyle));
		if (p_content != null)
		{
			AddElement(p_content);
		}
	}
}
