/*
 * Draws a text tile with the same easing rect and narrowed click area as the preview tiles, and
 * runs its action on click only while clickable.
 */
using UnityEngine;

public class GUIMyLevelButtonSimple : GUIMyLevelButtonBase
{
	private float m_initWidth;
	private float m_minWidth;
	private string m_text;
	private System.Action m_function;
	private Rect m_btnRect;
	
	public GUIMyLevelButtonSimple(Rect p_rect, string p_text, System.Action p_function)
	{
		m_initWidth = p_rect.width;
		ForceRect(p_rect);
		m_text = p_text;
		m_function = p_function;
		// The width the label needs in the v3_btn_box style, plus 40. While the easing tile is
		// narrower than this, Draw shows the box without text so the label is never squeezed.
		m_minWidth = MyConst.FBGUISkin.GetStyle("v3_btn_box").CalcSize(new GUIContent(m_text)).x + 40;
	}
	protected override void LerpRect(Rect p_rect)
	{
		m_rect.xMin = Mathf.Lerp(m_rect.xMin, p_rect.xMin, Time.deltaTime * RECT_LERP_SPEED);
		m_rect.yMin = Mathf.Lerp(m_rect.yMin, p_rect.yMin, Time.deltaTime * RECT_LERP_SPEED);
		m_rect.xMax = Mathf.Lerp(m_rect.xMax, p_rect.xMax, Time.deltaTime * RECT_LERP_SPEED);
		m_rect.yMax = Mathf.Lerp(m_rect.yMax, p_rect.yMax, Time.deltaTime * RECT_LERP_SPEED);
		
		m_btnRect = new Rect(m_rect);
		// 47.5 is trimmed from each side of the click area, so the outer edges of the tile do not
		// respond.
		m_btnRect.xMin += 47.5f;
		m_btnRect.xMax -= 47.5f;
	}
	public override void Draw(GUIMyISoundHandler pSound)
	{
		if(IsClickable)
		{
			GUI.Box(m_rect, string.Empty, "v3_shadow_strong");
		}
		else
		{
			if(m_initWidth < m_rect.width * 2)
			{
				GUI.Box(m_rect, string.Empty, "v3_shadow_light");
			}
		}
		
		
		if(m_minWidth <= m_rect.width)
		{
			GUI.Box(m_rect, m_text, "v3_btn_box");
		}
		else
		{
			GUI.Box(m_rect, string.Empty, "v3_btn_box");
		}
		
		if(IsClickable)
		{
			if(GUIMySound.GUISoundButton(m_btnRect, string.Empty, pSound, GUIStyle.none))
			{
				if(m_function != null)
				{
					m_function();
				}
			}
		}
	}
}
