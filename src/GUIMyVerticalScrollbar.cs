/*
 * Vertical scrollbar from m_topValue to m_bottomValue with a thumb of size m_height; it stores
 * each new position and raises m_onChanged only when a draw returns a different value.
 */
using UnityEngine;
using System;

public class GUIMyVerticalScrollbar : GUIMyElementBase
{
	public Rect m_rect;
	public float m_scrollPos;
	public float m_height;
	public float m_topValue;
	public float m_bottomValue;

	public Action<float> m_onChanged;

	public GUIMyVerticalScrollbar(Rect pRect, float p_height, float p_topValue, float p_bottomValue)
	{
		m_rect = pRect;
		m_scrollPos = 0.0f;
		m_height = p_height;
		m_topValue = p_topValue;
		m_bottomValue = p_bottomValue;		
	}
	

	public override void Draw(GUIMyISoundHandler pSound)
	{
		float newScrollPos = GUI.VerticalScrollbar(m_rect, m_scrollPos, m_height, m_topValue, m_bottomValue);
		// Comparing first keeps the callback from firing on every draw while the bar sits still.
		if(newScrollPos != m_scrollPos){
			m_scrollPos = newScrollPos;
			if(m_onChanged != null){
				m_onChanged(m_scrollPos);
			}
		}
	}
}
